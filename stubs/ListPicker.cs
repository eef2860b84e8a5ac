// Stand-in for the third-party picker Phone.Controls.ListPicker: only the members that the app
// calls, shown as a drop-down list. It has no selection until one is picked or set.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Forms = System.Windows.Forms;

namespace Phone.Controls
{
    public class ListPicker : FrameworkElement
    {
        readonly Forms.ComboBox box;

        public ListPicker() : base(new Forms.ComboBox { DropDownStyle = Forms.ComboBoxStyle.DropDownList, Width = 440 })
        {
            box = (Forms.ComboBox)View;
            box.SelectedIndexChanged += (sender, e) => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        public IEnumerable ItemsSource
        {
            set
            {
                box.Items.Clear();
                foreach (object item in value)
                    box.Items.Add(item);
            }
        }

        public string DisplayMemberPath
        {
            set { box.DisplayMember = value; }
        }

        public object SelectedItem
        {
            get { return box.SelectedItem; }
            set { box.SelectedItem = value; }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }
}
