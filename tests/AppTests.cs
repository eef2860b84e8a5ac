/*
 * Drives the app through the stub host and checks the converter page. Each test starts from a
 * deleted settings file, an en-US thread culture and a new window from PhoneHost.Start. It then
 * finds controls by name under RootVisual, sets picker selections and box text directly, and reads
 * the result from the other box. The helpers pick both units before typing, so each conversion
 * runs with its units already chosen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone;
using Phone.Controls;
using Xunit;
using Forms = System.Windows.Forms;

namespace ConverterUnitApps.Tests
{
    /// <summary>Starts the app as the host does, with nothing saved and the thread in en-US.</summary>
    public class AppTests
    {
        /// <summary>
        /// A culture name paired with its display name. Tests select it in the culture picker and
        /// compare the selection with it; as a struct, the pair compares by its two strings.
        /// </summary>
        static readonly KeyValuePair<string, string> Indonesia = new KeyValuePair<string, string>("id-ID", "Indonesia");
        Forms.Form window;

        public AppTests()
        {
            // Deletes the file the settings are saved to, under the same name
            // IsolatedStorageSettings writes, so that no culture kept by an earlier test is loaded
            // at launch.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, new System.Security.Policy.Url(typeof(App).Assembly.CodeBase)))
                if (store.FileExists("ApplicationSettings"))
                    store.DeleteFile("ApplicationSettings");
            // Fixed so that the expected strings use a decimal point, as in 7.62 rather than 7,62.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            window = PhoneHost.Start();
        }

        static T Find<T>(string name)
        {
            // FindName searches the children depth-first, so a name that no control has gives null
            // here.
            return (T)Application.Current.RootVisual.FindName(name);
        }

        static void Units(string one, string two)
        {
            Find<ListPicker>("measurementunitone").SelectedItem = one;
            Find<ListPicker>("measurementunittwo").SelectedItem = two;
        }

        static string Convert(string one, string value, string two)
        {
            Units(one, two);
            Find<TextBox>("unitone").Text = value;
            return Find<TextBox>("unittwo").Text;
        }

        [Fact]
        public void StartShowsThePageWithItsPickersFilled()
        {
            var app = (App)Application.Current;
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.Equal("ConverterUnitApps", window.Text);
            Units("mile", "feet");
            Assert.Equal("feet", Find<ListPicker>("measurementunittwo").SelectedItem);
            ListPicker cultures = Find<ListPicker>("culturelist");
            Assert.Null(cultures.SelectedItem);
            cultures.SelectedItem = Indonesia;
            Assert.Equal(Indonesia, cultures.SelectedItem);
        }

        [Fact]
        public void ConvertsBoxOneIntoBoxTwo()
        {
            // 3 × 2.54 = 7.62. Text in box one that is not a number, such as three, leaves box two
            // empty.
            Assert.Equal("7.62", Convert("inch", "3", "cm"));
            Find<TextBox>("unitone").Text = "three";
            Assert.Equal("", Find<TextBox>("unittwo").Text);
        }

        [Fact]
        public void ANumberTypedBeforeAnyUnitIsPickedConvertsCmToCm()
        {
            // No unit is picked, and box two shows the number unchanged.
            Find<TextBox>("unitone").Text = "3";
            Assert.Equal("3", Find<TextBox>("unittwo").Text);
        }

        [Fact]
        public void ConvertsWithExactFactors()
        {
            // Feet to inch is ×12 and mile to feet ×5280, and 12 inch back to feet gives 1. Whole
            // results show no decimal places.
            Assert.Equal("12", Convert("feet", "1", "inch"));
            Assert.Equal("5280", Convert("mile", "1", "feet"));
            Assert.Equal("1", Convert("inch", "12", "feet"));
        }

        [Fact]
        public void PickingEitherUnitRecomputesBoxTwoAndKeepsBoxOne()
        {
            // Box one stays 3.50. Feet to cm gives 3.5 × 30.48 = 106.68, and then feet to inch
            // gives 3.5 × 12 = 42.
            Convert("inch", "3.50", "cm");
            Find<ListPicker>("measurementunitone").SelectedItem = "feet";
            Assert.Equal("106.68", Find<TextBox>("unittwo").Text);
            Find<ListPicker>("measurementunittwo").SelectedItem = "inch";
            Assert.Equal("42", Find<TextBox>("unittwo").Text);
            Assert.Equal("3.50", Find<TextBox>("unitone").Text);
        }

        [Fact]
        public void ConvertsBackFromBoxTwoAndKeepsWhatIsTyped()
        {
            // Typing into box two converts the other way: 5.08 ÷ 2.54 = 2 inch. Each typed box
            // keeps its own text, including the trailing zero of 3.50.
            Assert.Equal("8.89", Convert("inch", "3.50", "cm"));
            Assert.Equal("3.50", Find<TextBox>("unitone").Text);
            Find<TextBox>("unittwo").Text = "5.08";
            Assert.Equal("2", Find<TextBox>("unitone").Text);
            Assert.Equal("5.08", Find<TextBox>("unittwo").Text);
            Find<TextBox>("unittwo").Text = "five";
            Assert.Equal("", Find<TextBox>("unitone").Text);
        }

        [Fact]
        public void BackFromTheBackgroundKeepsThePageAsItWas()
        {
            Convert("inch", "3", "cm");
            // Xvfb has no window manager to minimise the window, so the test raises its Resize.
            MethodInfo resize = typeof(Forms.Control).GetMethod("OnResize", BindingFlags.NonPublic | BindingFlags.Instance);
            window.WindowState = Forms.FormWindowState.Minimized;
            // Raising Resize after each state change makes the host raise Deactivated, then
            // Activated and the page's Loaded. The pickers and box two must keep their values
            // through this.
            resize.Invoke(window, new object[] { EventArgs.Empty });
            window.WindowState = Forms.FormWindowState.Normal;
            resize.Invoke(window, new object[] { EventArgs.Empty });
            Assert.Equal("inch", Find<ListPicker>("measurementunitone").SelectedItem);
            Assert.Equal("7.62", Find<TextBox>("unittwo").Text);
        }

        [Fact]
        public void PickingIndonesiaReadsAndWritesADecimalComma()
        {
            // With id-ID picked, input is read and written with a decimal comma: 1,5 inch × 2.54
            // gives 3,81 cm.
            Find<ListPicker>("culturelist").SelectedItem = Indonesia;
            Assert.Equal("3,81", Convert("inch", "1,5", "cm"));
        }

        [Fact]
        public void ClosingKeepsTheCultureForTheNextLaunch()
        {
            // A second start under en-GB, with nothing saved, shows that a launch keeps the
            // thread's culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            window = PhoneHost.Start();
            Assert.Equal("en-GB", Thread.CurrentThread.CurrentCulture.Name);

            Find<ListPicker>("culturelist").SelectedItem = Indonesia;
            // The window is shown first so that Close raises FormClosing and with it the service's
            // Closing. The next Start, with the thread reset to en-US, must come up in id-ID.
            window.Show();
            window.Close();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            PhoneHost.Start();
            Assert.Equal("id-ID", Thread.CurrentThread.CurrentCulture.Name);
        }
    }
}
