/*
 * Shows and edits the viewer's settings, which are held in static fields on RegistryManager that
 * the rest of the viewer shares. On load, stored values are copied into the radio buttons,
 * sliders, check boxes and labels if RegistryManager reports stored settings. The language combo
 * box is then filled from the dictionaries that BBLangRes lists. Most handlers write a change
 * straight into RegistryManager as the user makes it. OK persists everything with SetViewerSave
 * and raises FileListInit when the model name differs from the captured one, while the reset
 * button writes defaults and pushes them back into the controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Printing;
using System.Windows.Controls.Primitives;
using System.Drawing.Printing;
using System.Windows.Threading;
using System.IO;


using BBLangRes;
using System.Reflection;

namespace Lorvotro.BlackBox
{
    /// <summary>
    /// ViewConfigWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ViewConfigWindow : Window
    {
        /// <summary>
        /// Raised from OK when the model name changed, so subscribers can rebuild the file list; it
        /// carries no data.
        /// </summary>
        public delegate void Control_FileListInit();
        public event Control_FileListInit FileListInit = null;

        /// <summary>
        /// Raised with the chosen folder each time the user confirms a new capture folder.
        /// </summary>
        public delegate void Control_CapturePathSet(string str);
        public event Control_CapturePathSet CapturePathSet = null;

        /// <summary>
        /// Supplies the language count and resource names that the Loaded handler reads.
        /// </summary>
        BBLangRes.UserControl1 langRes;

        /// <summary>
        /// Resource names of the language dictionaries, indexed like the combo box items. Index 0
        /// names a dictionary inside BBLangRes and the rest name files at the site of origin; the
        /// array is filled in the Loaded handler and reused by the reset and language handlers.
        /// </summary>
        string[] strLang;
        int langCount;

        /// <summary>
        /// Model name as it stood when settings were last read or reset, compared on OK to decide
        /// whether to raise FileListInit.
        /// </summary>
        string modelNameOld;

        public ViewConfigWindow()
        {
            InitializeComponent();
            langRes = new BBLangRes.UserControl1();

            this.Loaded += new RoutedEventHandler(ViewConfigWindow_Loaded);
        }


        /// <summary>
        /// Puts every setting back to its built-in default in RegistryManager and then refreshes
        /// the controls; nothing reaches storage until OK calls SetViewerSave. The capture folder
        /// becomes a Jpeg folder beside the running assembly, the model becomes the first entry of
        /// ModelInfoManager.modelInfo, and the OS text is taken from Environment.OSVersion.
        /// </summary>
        private void ViewConfigWindow_DefaultSet()
        {
            string currentObject = Assembly.GetExecutingAssembly().Location;
            string currentPath = Path.GetDirectoryName(currentObject);

            RegistryManager.Model_Name = ModelInfoManager.modelInfo[0];
            RegistryManager.CapturePath = currentPath + "\\Jpeg";
            RegistryManager.lanaguageSet = "English";
            RegistryManager.startChannel = 0;
            RegistryManager.autoReverse = false;
            RegistryManager.alwayTop = false;

            RegistryManager.frontVer = false;
            RegistryManager.frontHor = false;
            RegistryManager.rearVer = false;
            RegistryManager.rearHor = false;

            // With the margin formulas in ViewConfigWindowSet, brightness 0 and contrast or chroma
            // 65500 each give a fill fraction of 0.5, while volume 100 gives 1.
            RegistryManager.brightness_s = 0;
            RegistryManager.contrast_s = 65500;
            RegistryManager.chroma_s = 65500;
            RegistryManager.speed_s = 0;
            RegistryManager.volume_s = 100;

            RegistryManager.viewerVer = "Rights reserved Ver2.0";
            RegistryManager.dllVer = "Ver2.0.0";
            OperatingSystem os = Environment.OSVersion;
            RegistryManager.osInfo = os.VersionString;

            ViewConfigWindowSet();

        }

        /// <summary>
        /// Copies the RegistryManager values into the controls, repeating the steps the Loaded
        /// handler runs for stored settings, and then forces the first language. It indexes
        /// strLang, so it works only after the Loaded handler has filled that array.
        /// </summary>
        private void ViewConfigWindowSet()
        {
            lbCaptureFoder.Content = RegistryManager.CapturePath;

            // The channel option is set to radoch2_Button whatever startChannel holds.
            this.radoch2_Button.IsChecked = true;

            if (RegistryManager.autoReverse)
            {
                this.radoAuto1_Button.IsChecked = true;
            }
            else
            {
                this.radoAuto2_Button.IsChecked = true;
            }

            if (RegistryManager.alwayTop)
            {
                this.radoAppTop1_Button.IsChecked = true;
            }
            else
            {
                this.radoAppTop2_Button.IsChecked = true;
            }

            // Each slider's image gets a right margin of width × (1 − fraction), where fraction is
            // the slider value scaled to 0..1. Brightness is offset by 65500 first, mapping
            // −65500..65500 onto 0..1: brightness 0 gives 65500 / 131000 = 0.5, so an image 200
            // wide gets a right margin of 100.
            double tempMargin = 0;
            BrightnessSlider.Value = RegistryManager.brightness_s;
            tempMargin = BrightnessSlider.Value + 65500;
            double tempMarginDouble = tempMargin / 131000;
            int tempMarginInt = (int)(this.imgBr.Width - (this.imgBr.Width * tempMarginDouble));
            this.imgBr.Margin = new Thickness(0, 0, tempMarginInt, 0);
            tempMarginDouble = 0;

            ContrastSlider.Value = RegistryManager.contrast_s;
            // Contrast has no offset, so 65500 gives 0.5 and 131000 gives 1, which leaves a margin
            // of 0.
            tempMarginDouble = ContrastSlider.Value / 131000;
            tempMarginInt = (int)(imgCo.Width - (imgCo.Width * tempMarginDouble));
            this.imgCo.Margin = new Thickness(0, 0, tempMarginInt, 0);
            tempMarginDouble = 0;

            ChromaSlider.Value = RegistryManager.chroma_s;
            tempMarginDouble = ChromaSlider.Value / 131000;
            tempMarginInt = (int)(imgCh.Width - (imgCh.Width * tempMarginDouble));
            this.imgCh.Margin = new Thickness(0, 0, tempMarginInt, 0);
            tempMarginDouble = 0;

             SpeedSlider.Value = RegistryManager.speed_s;
             // Speed is scaled over 20: a speed of 5 gives 0.25 and leaves a right margin of three
             // quarters of the image width.
             tempMarginDouble = SpeedSlider.Value / 20;
             tempMarginInt = (int)(this.imgSp.Width - (this.imgSp.Width * tempMarginDouble));
             this.imgSp.Margin = new Thickness(0, 0, tempMarginInt, 0);
             tempMarginDouble = 0;

            volumeSlider.Value = RegistryManager.volume_s;
            // Volume is scaled over 100, so the default 100 gives fraction 1 and a zero margin.
            tempMarginDouble = volumeSlider.Value / 100;
            tempMarginInt = (int)(imgVol.Width - (imgVol.Width * tempMarginDouble));
            this.imgVol.Margin = new Thickness(0, 0, tempMarginInt, 0);

            tbtnBuildDate.Text = RegistryManager.viewerVer;
            tbtnDLLVer.Text = RegistryManager.dllVer;
            tbtnCpu.Text = RegistryManager.osInfo;
            // Refreshing the baseline here means OK compares against the model name as just set,
            // not the one read at load.
            modelNameOld = RegistryManager.Model_Name;

            checkBoxFrontVer.IsChecked = RegistryManager.frontVer;
            checkBoxFrontHor.IsChecked = RegistryManager.frontHor;
            checkBoxRearVer.IsChecked = RegistryManager.rearVer;
            checkBoxRearHor.IsChecked = RegistryManager.rearHor;

            // Setting SelectedIndex in code does not raise DropDownClosed, so lanaguageSet keeps
            // its earlier value. Dictionaries merged later win WPF resource lookups, so this one
            // overrides any language merged before it.
            this.cbbLangSet.SelectedIndex = 0;
            ResourceDictionary langRD = new ResourceDictionary();
            langRD.Source = new Uri("/BBLangRes;component/" + strLang[this.cbbLangSet.SelectedIndex], UriKind.Relative);
            Application.Current.Resources.MergedDictionaries.Add(langRD);
        }

        /// <summary>
        /// Positions the header background from resources, fills the controls from stored settings
        /// when they exist, and then builds the language list.
        /// </summary>
        private void ViewConfigWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //Top Background Set
            double top_bg_left = (double)this.FindResource("top_bg_left");
            double top_bg_right = (double)this.FindResource("top_bg_right");
            double top_bg_top = (double)this.FindResource("top_bg_top");
            double top_bg_bottom = (double)this.FindResource("top_bg_bottom");

            // Left is fixed at 40. The top, right and bottom come from resources read outside the
            // try block, so a missing one makes FindResource throw from this handler.
            this.topBbg02.Margin = new Thickness()
            {
                Left = 0x28,
                Top = top_bg_top,
                Right = top_bg_right,
                Bottom = top_bg_bottom
            };


            // Without stored settings the controls keep their XAML values and modelNameOld stays
            // unset.
            bool resultCheck = false;
            resultCheck = RegistryManager.ViewInfoRegiCheck();

            if (resultCheck)
            {
                // Fills RegistryManager's fields from storage. The steps below mirror
                // ViewConfigWindowSet, except that the language is chosen by the loop after this
                // block.
                RegistryManager.ReadRegistryManager();

                lbCaptureFoder.Content = RegistryManager.CapturePath;

                this.radoch2_Button.IsChecked = true;                

                if(RegistryManager.autoReverse)
                {
                    this.radoAuto1_Button.IsChecked = true;                      
                }
                else
                {
                    this.radoAuto2_Button.IsChecked = true;
                }

                if (RegistryManager.alwayTop)
                {
                    this.radoAppTop1_Button.IsChecked = true;
                }
                else
                {
                    this.radoAppTop2_Button.IsChecked = true;
                }

                double tempMargin = 0;
                BrightnessSlider.Value = RegistryManager.brightness_s;
                tempMargin = BrightnessSlider.Value + 65500;
                double tempMarginDouble = tempMargin / 131000;
                int tempMarginInt = (int)(this.imgBr.Width - (this.imgBr.Width * tempMarginDouble));
                this.imgBr.Margin = new Thickness(0, 0, tempMarginInt, 0);
                tempMarginDouble = 0;

                ContrastSlider.Value = RegistryManager.contrast_s;
                tempMarginDouble = ContrastSlider.Value / 131000;
                tempMarginInt = (int)(imgCo.Width - (imgCo.Width * tempMarginDouble));
                this.imgCo.Margin = new Thickness(0, 0, tempMarginInt, 0);
                tempMarginDouble = 0;

                ChromaSlider.Value = RegistryManager.chroma_s;
                tempMarginDouble = ChromaSlider.Value / 131000;
                tempMarginInt = (int)(imgCh.Width - (imgCh.Width * tempMarginDouble));
                this.imgCh.Margin = new Thickness(0, 0, tempMarginInt, 0);
                tempMarginDouble = 0;

                SpeedSlider.Value = RegistryManager.speed_s;
                tempMarginDouble = SpeedSlider.Value / 20;
                tempMarginInt = (int)(this.imgSp.Width - (this.imgSp.Width * tempMarginDouble));
                this.imgSp.Margin = new Thickness(0, 0, tempMarginInt, 0);
                tempMarginDouble = 0;

                volumeSlider.Value = RegistryManager.volume_s;
                tempMarginDouble = volumeSlider.Value / 100;
                tempMarginInt = (int)(imgVol.Width - (imgVol.Width * tempMarginDouble));
                this.imgVol.Margin = new Thickness(0, 0, tempMarginInt, 0);

                tbtnBuildDate.Text = RegistryManager.viewerVer;
                tbtnDLLVer.Text = RegistryManager.dllVer;
                tbtnCpu.Text = RegistryManager.osInfo;
                modelNameOld = RegistryManager.Model_Name;

                checkBoxFrontVer.IsChecked = RegistryManager.frontVer;
                checkBoxFrontHor.IsChecked = RegistryManager.frontHor;
                checkBoxRearVer.IsChecked = RegistryManager.rearVer;
                checkBoxRearHor.IsChecked = RegistryManager.rearHor;
            }
            try
            {
                // The array is sized from the count and then filled by getLanguage through ref, so
                // both calls must agree on how many languages there are.
                langCount = langRes.getLanguageCount();
                strLang = new string[langCount];
                langRes.getLanguage(ref strLang);
                for (int i = 0; i < langCount; i++)
                {
                    ResourceDictionary rd = new ResourceDictionary();
                    // Index 0 is loaded from inside the BBLangRes assembly and the others from
                    // files at the application's site of origin, so combo item i lines up with
                    // strLang[i].
                    if (i == 0)
                        rd.Source = new Uri("/BBLangRes;component/" + strLang[i], UriKind.Relative);
                    else
                        rd.Source = new Uri("pack://siteoforigin:,,,/" + strLang[i], UriKind.RelativeOrAbsolute);
                    // Each language dictionary must define STR_BB_COUNTRY. If it is missing,
                    // country is null and CompareTo throws, which ends the loop in the catch.
                    string country = rd["STR_BB_COUNTRY"] as string;
                    cbbLangSet.Items.Add(country);
                    // The entry whose country text equals the stored language becomes the
                    // selection; if none matches, the selection stays as it was.
                    if (country.CompareTo(RegistryManager.lanaguageSet) == 0)
                        cbbLangSet.SelectedIndex = i;
                }
            }
            catch (Exception)
            {
                // Any failure while loading languages ends up here, and items added before the
                // failure stay in the combo box.
                System.Windows.Forms.MessageBox.Show("ViewConfigWindow Registry read fail");
            }
        }

        /// <summary>
        /// Only an OK result from the folder dialog updates the label, RegistryManager.CapturePath
        /// and the CapturePathSet subscribers. The dialog is disposed on either outcome.
        /// </summary>
        private void btnCaptureSet_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.DialogResult result = new System.Windows.Forms.DialogResult();
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            result = fbd.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                lbCaptureFoder.Content = fbd.SelectedPath;
                RegistryManager.CapturePath = fbd.SelectedPath;
                CapturePathSet?.Invoke(fbd.SelectedPath);
            }
            fbd.Dispose();
        }

        /// <summary>
        /// Merges the picked language's dictionary into the application resources, where the newest
        /// merged dictionary wins lookups, and records its STR_BB_COUNTRY text as the language to
        /// save. Each pick adds another dictionary, and earlier ones remain merged.
        /// </summary>
        private void cbbLangSet_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox cbb = sender as ComboBox;
            if (cbb == cbbLangSet)
            {
                ResourceDictionary langRD;

                // Mirrors the loading rule: index 0 comes from the assembly, and other indices are
                // site-of-origin files. With no selection (index -1) nothing changes.
                if (cbb.SelectedIndex == -1)
                    return;
                if (cbb.SelectedIndex == 0)
                    langRD = new ResourceDictionary() { Source = new Uri("/BBLangRes;component/" + strLang[cbb.SelectedIndex], UriKind.Relative) };
                else
                    langRD = new ResourceDictionary() { Source = new Uri("pack://siteoforigin:,,,/" + strLang[cbb.SelectedIndex], UriKind.RelativeOrAbsolute) };

                Application.Current.Resources.MergedDictionaries.Add(langRD);
                RegistryManager.lanaguageSet = langRD["STR_BB_COUNTRY"] as string;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the file list only when the model changed. modelNameOld is set only from
            // stored settings or defaults, so it is null when neither has run, which counts as a
            // change.
            if (string.Compare(modelNameOld, RegistryManager.Model_Name) != 0)
            {
                FileListInit();
            }

            // Only this path calls SetViewerSave, which persists everything the handlers have
            // already written into RegistryManager.
            RegistryManager.SetViewerSave();

            this.Close();
        }

        /// <summary>
        /// Closes without SetViewerSave, but values the handlers already placed in RegistryManager
        /// stay there for the rest of the viewer to read.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// DragMove needs the left button held, which this MouseLeftButtonDown handler ensures.
        /// </summary>
        private void titleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void titleMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void titleClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void radoAuto1_Button_Checked(object sender, RoutedEventArgs e)
        {
            RegistryManager.autoReverse = radoAuto1_Button.IsChecked == true ? true : false;
        }

        private void radoAppTop1_Button_Checked(object sender, RoutedEventArgs e)
        {
            RegistryManager.alwayTop = radoAppTop1_Button.IsChecked == true ? true : false ;
        }

        /// <summary>
        /// Front vertical and front horizontal are kept mutually exclusive: checking one unchecks
        /// the other box and clears its flag, while unchecking clears only its own flag. Setting
        /// IsChecked in code does not raise Click, so the other flag is cleared here directly.
        /// </summary>
        private void checkBoxFrontVer_Click(object sender, RoutedEventArgs e)
        {
            if (this.checkBoxFrontVer.IsChecked == true)
            {
                this.checkBoxFrontHor.IsChecked = false;
                RegistryManager.frontVer = true;
                RegistryManager.frontHor = false;
            }
            else
            {
                RegistryManager.frontVer = false;
            }
        }

        private void checkBoxFrontHor_Click(object sender, RoutedEventArgs e)
        {
            if (this.checkBoxFrontHor.IsChecked == true)
            {
                this.checkBoxFrontVer.IsChecked = false;
                RegistryManager.frontHor = true;
                RegistryManager.frontVer = false;

            }
            else
            {
                RegistryManager.frontHor = false;
            }
        }

        /// <summary>
        /// Same rule as the front pair, applied to the rear vertical and horizontal flags.
        /// </summary>
        private void checkBoxRearVer_Click(object sender, RoutedEventArgs e)
        {
            if (this.checkBoxRearVer.IsChecked == true)
            {
                this.checkBoxRearHor.IsChecked = false;
                RegistryManager.rearVer = true;
                RegistryManager.rearHor = false;
            }
            else
            {
                RegistryManager.rearVer = false;
            }
        }

        private void checkBoxRearHor_Click(object sender, RoutedEventArgs e)
        {
            if (this.checkBoxRearHor.IsChecked == true)
            {
                this.checkBoxRearVer.IsChecked = false;
                RegistryManager.rearHor = true;
                RegistryManager.rearVer = false;
            }
            else
            {
                RegistryManager.rearHor = false;
            }
        }

        /// <summary>
        /// Resets RegistryManager and the controls to defaults; the defaults are stored only if OK
        /// is pressed afterwards.
        /// </summary>
        private void btnInit_Click(object sender, RoutedEventArgs e)
        {
            ViewConfigWindow_DefaultSet();
        }

    }
}
