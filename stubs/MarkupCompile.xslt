<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the markup compile of a Windows Phone build: from a .xaml with an x:Class it writes
     the partial class with a field for each x:Name and InitializeComponent(). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
  <xsl:output method="text"/>
  <xsl:param name="path"/>

  <xsl:template match="/*">namespace <xsl:value-of select="substring-before(@x:Class, '.')"/>
{
    partial class <xsl:value-of select="substring-after(@x:Class, '.')"/>
    {
<xsl:for-each select="//*[@x:Name]">        internal <xsl:apply-templates select="."/><xsl:value-of select="concat(' ', @x:Name)"/>;
</xsl:for-each>
        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/<xsl:value-of select="$path"/>", System.UriKind.Relative));
<xsl:for-each select="//*[@x:Name]"><xsl:value-of select="concat('            ', @x:Name)"/> = (<xsl:apply-templates select="."/>)FindName("<xsl:value-of select="@x:Name"/>");
</xsl:for-each>        }
    }
}
</xsl:template>

  <!-- The element's type: its clr-namespace, or Silverlight's controls for the default xmlns. -->
  <xsl:template match="*">
    <xsl:choose>
      <xsl:when test="starts-with(namespace-uri(), 'clr-namespace:')">
        <xsl:value-of select="substring-before(substring-after(namespace-uri(), 'clr-namespace:'), ';')"/>
      </xsl:when>
      <xsl:otherwise>System.Windows.Controls</xsl:otherwise>
    </xsl:choose>.<xsl:value-of select="local-name()"/>
  </xsl:template>
</xsl:stylesheet>
