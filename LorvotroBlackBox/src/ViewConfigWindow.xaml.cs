/*
 * Settings dialog for a video viewer that shows and edits values held in static fields of
 * RegistryManager. On load it positions a header image, reads stored settings if RegistryManager
 * reports they exist, copies them into radio buttons, sliders, check boxes and combo boxes, and
 * builds the language list from resource dictionaries. Control handlers write each change straight
 * back to RegistryManager, and OK passes those values to SetViewerSave. Picking a capture folder
 * raises CapturePathSet, and a changed model raises FileListInit. The reset button reloads
 * built-in defaults through the same control-filling routine, which depends on the language names
 * gathered during Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Reflection;

namespace Lorvotro.BlackBox
{
    public partial class ViewConfigWindow : Window
    {
        /// <summary>
        /// Supplies the number and names of language resources read in Loaded.
        /// </summary>
        BBLangRes.UserControl1 langRes;

        /// <summary>
        /// Language resource names. Each index matches the item at the same index in cbbLangSet, so
        /// the combo's SelectedIndex selects the resource to load.
        /// </summary>
        string[] strLang;
        int langCount;

        /// <summary>
        /// Model name captured when the window opens, compared in btnOK_Click to detect a model
        /// change. It stays null if no stored settings were found at load.
        /// </summary>
        string modelNameOld;

        /// <summary>
        /// Lets the owner react to a newly chosen capture folder, which is passed as the argument.
        /// </summary>
        public delegate void Control_CapturePathSet(string str);
        public event Control_CapturePathSet CapturePathSet;

        /// <summary>
        /// Asks the owner to rebuild its file list after the device model changes.
        /// </summary>
        public delegate void Control_FileListInit();
        public event Control_FileListInit FileListInit;

        public ViewConfigWindow()
        {
            InitializeComponent();
            langRes = new BBLangRes.UserControl1();
            // Controls, resources and stored settings are applied in the Loaded handler rather
            // than here.
            Loaded += new RoutedEventHandler(ViewConfigWindow_Loaded);
            
        }

        /// <summary>
        /// Resets RegistryManager to built-in defaults and then refreshes every control through
        /// ViewConfigWindowSet. Nothing is persisted until OK calls SetViewerSave.
        /// </summary>
        private void ViewConfigWindow_DefaultSet()
        {
            string appPath = Assembly.GetExecutingAssembly().Location;
            

            string dataAppDir = System.IO.Path.GetDirectoryName(appPath);

            RegistryManager.Model_Name = (string)this.FindResource("STR_BB_MODEL_1");
            // The default capture folder is a Jpeg subfolder beside the running assembly, for
            // example "<assembly dir>\Jpeg".
            RegistryManager.CapturePath = dataAppDir + "\\Jpeg";
            RegistryManager.lanaguageSet = "English";

            RegistryManager.startChannel = 1;

            RegistryManager.autoReverse = false;
            RegistryManager.alwayTop = false;

            RegistryManager.frontVer = false;
            RegistryManager.frontHor = false;
            RegistryManager.rearVer = false;
            RegistryManager.rearHor = false;

            // These defaults line up with the slider scaling in ViewConfigWindowSet: brightness 0
            // and contrast or chroma 65500 each draw a half bar, speed 0 draws an empty bar, and
            // volume 100 draws a full one.
            RegistryManager.brightness_s = 0;
            RegistryManager.contrast_s = 65500;
            RegistryManager.chroma_s = 65500;
            RegistryManager.speed_s = 0;
            RegistryManager.volume_s = 100;

            RegistryManager.viewerVer = "Rights reserved Ver2.0";
            RegistryManager.dllVer = "Ver2.0.0";

            RegistryManager.osInfo = System.Environment.OSVersion.VersionString;

            ViewConfigWindowSet();
        }

        /// <summary>
        /// Copies the current RegistryManager values into the controls. Any startChannel other than
        /// 1 selects channel 2.
        /// </summary>
        private void ViewConfigWindowSet()
        {
            lbCaptureFoder.Content = RegistryManager.CapturePath;


            if (RegistryManager.startChannel == 1)
            {
                radoch1_Button.IsChecked = true;
            }
            else
            {
                radoch2_Button.IsChecked = true;
            }

            if (RegistryManager.autoReverse == true)
            {
                radoAuto1_Button.IsChecked = true;
            }
            else
            {
                radoAuto2_Button.IsChecked = true;
            }

            if (RegistryManager.alwayTop == true)
            {
                radoAppTop1_Button.IsChecked = true;
            }
            else
            {
                radoAppTop2_Button.IsChecked = true;
            }

            double temp = 0;
            

            BrightnessSlider.Value = RegistryManager.brightness_s;

            // Brightness is offset by 65500 before scaling, so a value of 0 sits mid-range. With 0
            // and an image 200 wide, level = 65500 / 131000 = 0.5 and the right margin is 100,
            // which shows half the bar.
            temp = BrightnessSlider.Value + 65500;
            double level = temp / 131000.0;
            // The right margin hides the unfilled part of the bar image. Level 1 gives margin 0, a
            // full bar, and level 0 gives margin = Width, an empty bar.
            int margin = (int)(imgBr.Width - imgBr.Width * level);
            imgBr.Margin = new Thickness(0, 0, margin, 0);

            temp = 0;
            ContrastSlider.Value = RegistryManager.contrast_s;

            // Contrast and chroma get no offset. 65500 / 131000 = 0.5, which again fills half the
            // bar.
            level = ContrastSlider.Value/131000.0;
            margin = (int)(imgCo.Width - imgCo.Width * level);
            imgCo.Margin = new Thickness(0, 0, margin, 0);

            temp = 0;
            ChromaSlider.Value = RegistryManager.chroma_s;

            level = ChromaSlider.Value/131000.0;
            margin = (int)(imgCh.Width - imgCh.Width * level);
            imgCh.Margin = new Thickness(0, 0, margin, 0);

            temp = 0;
            SpeedSlider.Value = RegistryManager.speed_s;

            // Speed is scaled over 0–20 and volume over 0–100, so volume 100 gives level 1 and a
            // full bar.
            level = SpeedSlider.Value / 20.0;
            margin = (int)(imgSp.Width - imgSp.Width * level);
            imgSp.Margin = new Thickness(0, 0, margin, 0);
            
            temp = 0;
            volumeSlider.Value = RegistryManager.volume_s;

            level = volumeSlider.Value / 100.0;
            margin = (int)(imgVol.Width - imgVol.Width * level);
            imgVol.Margin = new Thickness(0, 0, margin, 0);

            tbtnBuildDate.Text = RegistryManager.viewerVer;
            tbtnDLLVer.Text = RegistryManager.dllVer;
            tbtnCpu.Text = RegistryManager.osInfo;

            tbtnDeviceInfo.Text = RegistryManager.Model_Name;

            // A model name with no exact match leaves the combo selection as it was.
            if (RegistryManager.Model_Name.CompareTo("V300HD") == 0)
            {
                cbBDeviceSelect.SelectedIndex = 0;
            }
            else if (RegistryManager.Model_Name.CompareTo("X100FHD") == 0)
            {
                cbBDeviceSelect.SelectedIndex = 1;
            }
            else if (RegistryManager.Model_Name.CompareTo((string)this.FindResource("STR_BB_MODEL_1")) == 0)
            {
                cbBDeviceSelect.SelectedIndex = 2;
            }

            modelNameOld = RegistryManager.Model_Name;
            checkBoxFrontVer.IsChecked = RegistryManager.frontVer;
            checkBoxFrontHor.IsChecked = RegistryManager.frontHor;
            checkBoxRearVer.IsChecked = RegistryManager.rearVer;
            checkBoxRearHor.IsChecked = RegistryManager.rearHor;

            // Resets the language choice to the first entry in strLang and merges its dictionary.
            // strLang is only filled in Loaded, so this part depends on that handler having run.
            cbbLangSet.SelectedIndex = 0;

            ResourceDictionary dic = new ResourceDictionary();
            dic.Source = new Uri("/BBLangRes;component/" + strLang[cbbLangSet.SelectedIndex], UriKind.Relative);
            // WPF resolves a key from the last merged dictionary that contains it, so appending
            // this one makes its strings take over.
            Application.Current.Resources.MergedDictionaries.Add(dic);
        }

        private void titleClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs once the window is shown. FindResource throws if any of these keys is missing.
        /// </summary>
        private void ViewConfigWindow_Loaded(object sender, RoutedEventArgs e)
        {
            double left = (double)this.FindResource("top_bg_left");
            double right = (double)this.FindResource("top_bg_right");
            double top = (double)this.FindResource("top_bg_top");
            double bottom = (double)this.FindResource("top_bg_bottom");

            topBbg02.Margin = new Thickness
            {
                Left = left,
                Top = top,
                Right = right,
                Bottom = bottom,
            };

            string thirdModel = (string)this.FindResource("STR_BB_MODEL_1");
            // Adds the third device entry at runtime from a resource, after the two entries
            // already in the combo, so it takes index 2.
            cbBDeviceSelect.Items.Add(thirdModel);

            bool bRegistryCheck = false;
            // When no stored settings exist, the controls keep their markup defaults and
            // modelNameOld stays null.
            bRegistryCheck = RegistryManager.ViewInfoRegiCheck();
            if (bRegistryCheck == true)
            {
                RegistryManager.ReadRegistryManager();

                lbCaptureFoder.Content = RegistryManager.CapturePath;


                // Unlike ViewConfigWindowSet, a stored channel that is neither 1 nor 2 leaves both
                // radio buttons as they were.
                if (RegistryManager.startChannel == 1)
                {
                    radoch1_Button.IsChecked = true;
                }
                else if (RegistryManager.startChannel == 2)
                {
                    radoch2_Button.IsChecked = true;
                }
                else
                {
                    //nothing
                }

                if (RegistryManager.autoReverse == true)
                {
                    radoAuto1_Button.IsChecked = true;
                }
                else
                {
                    radoAuto2_Button.IsChecked = true;
                }

                if (RegistryManager.alwayTop == true)
                {
                    radoAppTop1_Button.IsChecked = true;
                }
                else
                {
                    radoAppTop2_Button.IsChecked = true;
                }

                double temp = 0;

                BrightnessSlider.Value = RegistryManager.brightness_s;

                // Uses the same scaling as ViewConfigWindowSet. For example, a stored brightness
                // of -65500 gives level 0 and an empty bar.
                temp = BrightnessSlider.Value + 65500;
                double level = temp / 131000.0;
                int margin = (int)(imgBr.Width - imgBr.Width * level);
                imgBr.Margin = new Thickness(0, 0, margin, 0);

                temp = 0;
                ContrastSlider.Value = RegistryManager.contrast_s;

                level = ContrastSlider.Value / 131000.0;
                margin = (int)(imgCo.Width - imgCo.Width * level);
                imgCo.Margin = new Thickness(0, 0, margin, 0);

                temp = 0;
                ChromaSlider.Value = RegistryManager.chroma_s;

                level = ChromaSlider.Value / 131000.0;
                margin = (int)(imgCh.Width - imgCh.Width * level);
                imgCh.Margin = new Thickness(0, 0, margin, 0);

                temp = 0;
                SpeedSlider.Value = RegistryManager.speed_s;

                level = SpeedSlider.Value / 20.0;
                margin = (int)(imgSp.Width - imgSp.Width * level);
                imgSp.Margin = new Thickness(0, 0, margin, 0);

                temp = 0;
                volumeSlider.Value = RegistryManager.volume_s;

                level = volumeSlider.Value / 100.0;
                margin = (int)(imgVol.Width - imgVol.Width * level);
                imgVol.Margin = new Thickness(0, 0, margin, 0);

                tbtnBuildDate.Text = RegistryManager.viewerVer;
                tbtnDLLVer.Text = RegistryManager.dllVer;
                tbtnCpu.Text = RegistryManager.osInfo;

                tbtnDeviceInfo.Text = RegistryManager.Model_Name;

                // Shows the stored model, as ViewConfigWindowSet does.
                if (RegistryManager.Model_Name.CompareTo("V300HD") == 0)
                {
                    cbBDeviceSelect.SelectedIndex = 0;
                }
                else if (RegistryManager.Model_Name.CompareTo("X100FHD") == 0)
                {
                    cbBDeviceSelect.SelectedIndex = 1;
                }
                else if (RegistryManager.Model_Name.CompareTo(thirdModel) == 0)
                {
                    cbBDeviceSelect.SelectedIndex = 2;
                }

                modelNameOld = RegistryManager.Model_Name;

                checkBoxFrontVer.IsChecked = RegistryManager.frontVer;
                checkBoxFrontHor.IsChecked = RegistryManager.frontHor;
                checkBoxRearVer.IsChecked = RegistryManager.rearVer;
                checkBoxRearHor.IsChecked = RegistryManager.rearHor;
            }

            try
            {
                // Sizes the array to the reported count and has getLanguage fill it by reference.
                // The loop then bounds itself by the array length.
                langCount = langRes.getLanguageCount();
                strLang = new string[langCount];
                langRes.getLanguage(ref strLang);

                for (int i = 0; strLang.Length > i; i++)
                {
                    ResourceDictionary dic = new ResourceDictionary();

                    // The first language comes from the BBLangRes assembly. The others are loose
                    // files found relative to the application's site of origin.
                    if (i == 0)
                    {
                        dic.Source = new Uri("/BBLangRes;component/" + strLang[i], UriKind.Relative);
                    }
                    else
                    {
                        dic.Source = new Uri("pack://siteoforigin:,,,/" + strLang[i], UriKind.RelativeOrAbsolute);
                    }

                    // The STR_BB_COUNTRY string of each dictionary is both the label shown in the
                    // combo and the value stored in lanaguageSet, which is why the stored value is
                    // matched against it here.
                    string country = dic["STR_BB_COUNTRY"] as string;
                    cbbLangSet.Items.Add(country);
                    if (country.CompareTo(RegistryManager.lanaguageSet) == 0)
                    {
                        cbbLangSet.SelectedIndex = i;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while reading languages shows this message. Items added before the
                // failure stay in the list.
                System.Windows.Forms.MessageBox.Show("ViewConfigWindow Registry read fail");
            }
        }


        private void btnCaptureSet_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.DialogResult dr = System.Windows.Forms.DialogResult.None;
            System.Windows.Forms.FolderBrowserDialog CapturePathfolderBrowser = new System.Windows.Forms.FolderBrowserDialog();

            // A WinForms folder picker. Only OK changes the label, RegistryManager and the event.
            // The null-conditional call lets the event run with no subscriber.
            dr = CapturePathfolderBrowser.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                lbCaptureFoder.Content = CapturePathfolderBrowser.SelectedPath;
                RegistryManager.CapturePath = CapturePathfolderBrowser.SelectedPath;
                CapturePathSet?.Invoke(CapturePathfolderBrowser.SelectedPath);
            }
            // Disposes the dialog whether or not a folder was chosen.
            CapturePathfolderBrowser.Dispose();
        }

        private void cbbLangSet_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox cbb = sender as ComboBox;
            if (cbb == cbbLangSet)
            {
                // A closed drop-down with nothing selected leaves SelectedIndex at -1, and then
                // nothing changes.
                if (cbb.SelectedIndex == -1)
                {
                    return;
                }
                // Uses the same two-source rule as Loaded: index 0 comes from the assembly and the
                // rest come from the site of origin. Merging the new dictionary switches the UI
                // strings at once.
                ResourceDictionary dic = new ResourceDictionary();
                if (cbb.SelectedIndex == 0)
                {
                    dic.Source = new Uri("/BBLangRes;component/" + strLang[cbb.SelectedIndex], UriKind.Relative);
                }
                else
                {
                    dic.Source = new Uri("pack://siteoforigin:,,,/" + strLang[cbb.SelectedIndex], UriKind.RelativeOrAbsolute);
                }
                Application.Current.Resources.MergedDictionaries.Add(dic);

                // Stores the language's display name, not its resource name, which is what Loaded
                // later matches against.
                RegistryManager.lanaguageSet = dic["STR_BB_COUNTRY"] as string;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Compares the model at window open with the current one; a changed model asks the
            // owner to rebuild its file list through FileListInit before saving, and that event
            // must have a subscriber. With no stored settings at open, modelNameOld is null, which
            // counts as a change.
            if (string.Compare(modelNameOld, RegistryManager.Model_Name) != 0)
            {
                FileListInit();
            }

            // Hands all values held in RegistryManager, including ones changed by the handlers, to
            // SetViewerSave before closing.
            RegistryManager.SetViewerSave();
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without SetViewerSave. Values the handlers have already written to
            // RegistryManager stay in memory.
            Close();
        }

        private void titleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this MouseLeftButtonDown handler
            // provides, and lets the title bar move the window.
            DragMove();
        }

        private void titleMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void radoch1_Button_Checked(object sender, RoutedEventArgs e)
        {
            // Derives startChannel from button 1 alone: 1 when it is checked, otherwise 2.
            if (radoch1_Button.IsChecked == true)
            {
                RegistryManager.startChannel = 1;
            }
            else
            {
                RegistryManager.startChannel = 2;
            }
        }

        private void radoAuto1_Button_Checked(object sender, RoutedEventArgs e)
        {
            // autoReverse follows the state of the first auto button.
            if (radoAuto1_Button.IsChecked == true)
            {
                RegistryManager.autoReverse = true;
            }
            else
            {
                RegistryManager.autoReverse = false;
            }
        }

        private void radoAppTop1_Button_Checked(object sender, RoutedEventArgs e)
        {
            // alwayTop follows the state of the first app-top button.
            if (radoAppTop1_Button.IsChecked == true)
            {
                RegistryManager.alwayTop = true;
            }
            else
            {
                RegistryManager.alwayTop = false;
            }
        }

        private void cbBDeviceSelect_DropDownClosed(object sender, EventArgs e)
        {
            // Index 2 reads the same resource Loaded used for that item. Any other index, such as
            // -1 with nothing selected, leaves Model_Name unchanged.
            switch (cbBDeviceSelect.SelectedIndex)
            {
                case 0:
                    RegistryManager.Model_Name = "V300HD";
                    break;
                case 1:
                    RegistryManager.Model_Name = "X100FHD";
                    break;
                case 2:
                    RegistryManager.Model_Name = (string)this.FindResource("STR_BB_MODEL_1");
                    break;
            }
        }

        private void checkBoxFrontVer_Click(object sender, RoutedEventArgs e)
        {
            // Front vertical and horizontal are kept mutually exclusive. Setting IsChecked in code
            // does not raise the other box's Click, so both RegistryManager fields are set here
            // directly.
            if (checkBoxFrontVer.IsChecked == true)
            {
                checkBoxFrontHor.IsChecked = false;
                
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
            // Mirrors checkBoxFrontVer_Click: checking horizontal clears vertical in both the UI
            // and RegistryManager.
            if (checkBoxFrontHor.IsChecked == true)
            {
                checkBoxFrontVer.IsChecked = false;

                RegistryManager.frontHor = true;
                RegistryManager.frontVer = false;
            }
            else
            {
                RegistryManager.frontHor = false;
            }
        }

        private void checkBoxRearVer_Click(object sender, RoutedEventArgs e)
        {
            // The rear pair follows the same exclusivity rule as the front pair.
            if (checkBoxRearVer.IsChecked == true)
            {
                checkBoxRearHor.IsChecked = false;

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
            // Checking rear horizontal clears rear vertical. Unchecking clears only rearHor.
            if (checkBoxRearHor.IsChecked == true)
            {
                checkBoxRearVer.IsChecked = false;

                RegistryManager.rearHor = true;
                RegistryManager.rearVer = false;
            }
            else
            {
                RegistryManager.rearHor = false;
            }
        }

        private void btnInit_Click(object sender, RoutedEventArgs e)
        {
            // Restores defaults in the controls and in RegistryManager. They are saved only if OK
            // is pressed afterwards.
            ViewConfigWindow_DefaultSet();
        }

    }
}
