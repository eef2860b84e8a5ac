/*
 * Converts a length typed into either of two text boxes into the unit chosen for the other box,
 * for cm, inch, mile and feet. Each conversion multiplies by a factor looked up in ConverterList
 * under a "from-to" key. The two TextChanged handlers share two flags so that when one box is
 * written from code, the other box's handler does not write back. The culture picker sets the
 * thread culture, and number parsing and formatting follow it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;



namespace ConverterUnitApps
{
    public partial class MainPage : PhoneApplicationPage
    {

        /// <summary>
        /// Both unit pickers share this list, and ConverterList has a factor for every ordered pair
        /// of its entries.
        /// </summary>
        public List<String> UnitList = new List<String>() { "cm", "inch", "mile", "feet" };
        public Dictionary<String, double> ConverterList = new Dictionary<string, double>(); // key=unitone+"-"+unittwo, value=multiply
        public Dictionary<String, String> CultureList = new Dictionary<string, string>(); // key=culture name, value=display name
        // Constructor
        public MainPage()
        {
            InitializeComponent();

            // Set the data context of the page to the view model
            DataContext = App.ViewModel;
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);
        }


        // Load data for the ViewModel Items
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
            // Loaded fires again when the page is navigated back to; the lists are filled by then.
            if (ConverterList.Count > 0)
                return;
            // Both pickers start on "cm", so the first conversion uses the identity factor
            // "cm-cm".
            measurementunitone.ItemsSource = UnitList;
            measurementunittwo.ItemsSource = UnitList;
            measurementunitone.SelectedItem = UnitList[0];
            measurementunittwo.SelectedItem = UnitList[0];
            InitConverterList();
            InitCultureList();
        }

        private void InitCultureList()
        {
            CultureList.Add("en-US", "United States of America");
            CultureList.Add("id-ID", "Indonesia");
            // The items are KeyValuePair entries, so the picker shows the display name and the
            // selection handler reads the culture name from Key.
            culturelist.ItemsSource = CultureList; // initcultureinfo
            culturelist.DisplayMemberPath = "Value";
            
        }

        private void InitConverterList()
        {
            // A factor multiplies a value in the first unit to give the second, so "feet-inch" at
            // 12 turns 2 feet into 24 inches. All 16 ordered pairs of the four units are added
            // once, and the Count check in MainPage_Loaded stops a second call, which would throw
            // on a duplicate key.
            ConverterList.Add("inch-cm", 2.54);
            ConverterList.Add("feet-cm", 30.48);
            ConverterList.Add("mile-cm", 160934.4);
            ConverterList.Add("cm-cm", 1);

            ConverterList.Add("cm-inch", 1 / 2.54);
            ConverterList.Add("cm-feet", 1 / 30.48);
            ConverterList.Add("cm-mile", 1 / 160934.4);

            ConverterList.Add("feet-inch", 12);
            ConverterList.Add("mile-inch", 63360);
            ConverterList.Add("inch-inch", 1);

            ConverterList.Add("inch-feet", 1.0 / 12);
            ConverterList.Add("inch-mile", 1.0 / 63360);

            ConverterList.Add("mile-feet", 5280);
            ConverterList.Add("feet-feet", 1);
            ConverterList.Add("feet-mile", 1.0 / 5280);

            ConverterList.Add("mile-mile", 1);
        }

        private double ConvertMeasurement(string unitone, string unittwo, double value)
        {
            double converter = 1;
            // If the key is missing, TryGetValue sets converter to 0 and the result is 0, not the
            // value.
            ConverterList.TryGetValue(unitone + "-" + unittwo, out converter);
            return converter * value;
        }

        /// <summary>
        /// Each flag is set while its handler writes the other box, so that box's TextChanged
        /// handler returns at once.
        /// </summary>
        bool unitoneChangeActive = false;
        bool unittwoChangeActive = false;
        private void unitone_TextChanged(object sender, TextChangedEventArgs e)
        {
            double result;
            if (unitoneChangeActive || unittwoChangeActive) return;
            Debug.WriteLine("debug-one");
            unitoneChangeActive = true;
            // TryParse uses the current thread culture, so the decimal separator follows the
            // culture picker. Empty or unparsable text clears the other box.
            if (!double.TryParse(unitone.Text, out result))
            {
                unittwo.Text="";
            }
            else
            {
                unittwo.Text = ConvertMeasurement(measurementunitone.SelectedItem.ToString(), measurementunittwo.SelectedItem.ToString(), result).ToString();
            }

            unitoneChangeActive = false;

        }

      

        private void unittwo_TextChanged(object sender, TextChangedEventArgs e)
        {
            double result;
            // Same guard the other way: setting unitone.Text raises unitone_TextChanged.
            if (unitoneChangeActive || unittwoChangeActive) return;
            unittwoChangeActive = true;
            if (!double.TryParse(unittwo.Text, out result))
            {
                unitone.Text = "";
            }
            else
            {
                // The key is built from picker two to picker one, the reverse of
                // unitone_TextChanged.
                unitone.Text = ConvertMeasurement(measurementunittwo.SelectedItem.ToString(), measurementunitone.SelectedItem.ToString(), result).ToString();
            }

            unittwoChangeActive = false;
        }

        /// <summary>
        /// Both unit pickers recompute box two from box one; the guard keeps box one as typed.
        /// </summary>
        private void measurementunitone_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            double result;
            // Writing unittwo.Text raises unittwo_TextChanged. This flag makes that handler
            // return, so it does not rewrite unitone.
            unitoneChangeActive = true;
            if (!double.TryParse(unitone.Text, out result))
            {
                unittwo.Text = "";
            }
            else
            {
                unittwo.Text = ConvertMeasurement(measurementunitone.SelectedItem.ToString(), measurementunittwo.SelectedItem.ToString(), result).ToString();
            }
            unitoneChangeActive = false;
        }

        private void culturelist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The culture name, for example "id-ID", sets the culture that is used to parse and
            // print both boxes. The App class saves its name when the application closes and
            // restores it on launch.
            string key=((KeyValuePair<string,string>) culturelist.SelectedItem).Key;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(key);
            
        }
    }
}
