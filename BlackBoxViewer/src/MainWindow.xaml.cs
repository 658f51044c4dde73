/*
 * Runs the viewer's main WPF window around a hosted Windows Forms control, viewScreen, that shows
 * the video. At startup the window reads the registry, merges a language dictionary and loads the
 * capture counter. It then shows a password-creation overlay when no password is stored, and
 * always shows the model-select overlay until the password is entered. A GlobalMouseHandler
 * reports left presses and releases on viewScreen, and a drag opens a ZoomWindow on a frame saved
 * to zoomcap.jpg. Captures are numbered JPEG files, and the counter is written back to the capture
 * folder when the window closes.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Lorvotro.BlackBox
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Private_Valuable_Constant
        private static bool mapVisable = false;
        public static bool zoomWindowOn = false;
        /// <summary>
        /// Last values typed into the create-password form, overwritten on each OK click.
        /// </summary>
        private static string strpassword = "";
        private static string strconfirm = "";
        #endregion /* Private_Valuable_Constant */

        #region Constant Enum Values
        public enum BlackBox_ViewType { ONE_CHANNEL_VIEW, TWO_CHANNEL_FRONT_VIEW, TWO_CHANNEL_REAR_VIEW };
        public enum BlackBox_CurrentChannel { ONE_CHANNEL, TWO_CHANNEL };
        public enum BlackBoxViewSize { NORMAL_SIZE, MAX_SIZE, FULL_SIZE };
        /// <summary>
        /// Matches the Win32 DEV_BROADCAST_VOLUME layout: four ints in declaration order.
        /// </summary>
        public struct DEV_BROADCAST_VOLUME
        {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
        }
        #endregion

        // The external zoom and repair programs; nothing in these sources starts them.
        private Process bbZoomWindow;
        private Process bbRecoveryWindow;

        /// <summary>
        /// Number of the last capture saved. It is incremented before each save, so the first
        /// capture in a fresh folder is capture0001.jpg.
        /// </summary>
        private int captureCount;
        private string capturePath;

        private GlobalMouseHandler mouseHandler;
        /// <summary>
        /// Client coordinates of the last left press on viewScreen, paired with the release in
        /// viewScreen_LeftMouseUp.
        /// </summary>
        private System.Drawing.Point zoomStart;
        /// <summary>
        /// Non-null while a zoom window is open. It blocks a second zoom window, and capture uses
        /// it to refresh the open one.
        /// </summary>
        private ZoomWindow zoomWindow;
        /// <summary>
        /// Sits beside the executable, and the frame is passed to the zoom window through this
        /// file.
        /// </summary>
        private static readonly string zoomcapPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "zoomcap.jpg");

        public MainWindow()
        {
            InitializeComponent();

            ModelInfoManager.modelInfoInit();
            // Created at the first run.
            if (!RegistryManager.ApplicationCheck())
            {
                RegistryManager.ApplicationReg();
            }
            if (!RegistryManager.ViewInfoRegiCheck())
            {
                RegistryManager.SetDefaultViewer(0);
            }
            // Runs after the first-run registration and default viewer setup, so the values it
            // reads exist. Language, Topmost and capture path all depend on it.
            RegistryManager.ReadRegistryManager();
            MergeStoredLanguage();

            Topmost = RegistryManager.alwayTop;
            capturePath = RegistryManager.CapturePath;
            // Yields 0 when the count file is missing or unreadable.
            captureCount = new File().ReadCountFromFile(capturePath);

            // The model-select overlay shows on every start, and its visibility handler hides
            // screenHost while it is up.
            if (RegistryManager.strPassword.Length == 0)
            {
                createPassword.Visibility = System.Windows.Visibility.Visible;
            }
            modelSelect.Visibility = System.Windows.Visibility.Visible;

            mouseHandler = new GlobalMouseHandler();
            // Only presses and releases are subscribed. Double-click, move and media events have
            // no handlers here.
            mouseHandler.controlList.Add(viewScreen);
            mouseHandler.OcxLeftMouseDown += viewScreen_LeftMouseDown;
            mouseHandler.OcxLeftMouseUp += viewScreen_LeftMouseUp;
            System.Windows.Forms.Application.AddMessageFilter(mouseHandler);
        }

        /// <summary>
        /// Merges the dictionary whose STR_BB_COUNTRY is the stored language, else the one built
        /// into BBLangRes, into the application's resources.
        /// </summary>
        private void MergeStoredLanguage()
        {
            // Needs at least one entry, because strLang[0] is read unconditionally.
            BBLangRes.UserControl1 langRes = new BBLangRes.UserControl1();
            string[] strLang = new string[langRes.getLanguageCount()];
            langRes.getLanguage(ref strLang);

            // The first entry is the dictionary built into the BBLangRes assembly, and the others
            // are loose files beside the application.
            ResourceDictionary langRD = new ResourceDictionary() { Source = new Uri("/BBLangRes;component/" + strLang[0], UriKind.Relative) };
            for (int i = 1; i < strLang.Length; i++)
            {
                ResourceDictionary rd = new ResourceDictionary() { Source = new Uri("pack://siteoforigin:,,,/" + strLang[i], UriKind.RelativeOrAbsolute) };
                // A missing or non-string key gives null and never matches. When several files
                // match, the last one wins.
                if (rd["STR_BB_COUNTRY"] as string == RegistryManager.lanaguageSet)
                {
                    langRD = rd;
                }
            }
            // Merging into application resources is what lets GetResourceString find the message
            // texts.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(langRD);
        }

        private string GetResourceString(string strID)
        {
            // FindResource throws when the key is absent.
            return (string)FindResource(strID);
        }

        private void modelSelect_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hosted Windows Forms content draws above WPF elements, so the host is hidden while
            // the overlay shows.
            screenHost.Visibility = modelSelect.Visibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
        }

        private void viewScreen_LeftMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            zoomStart = e.Location;
        }

        /// <summary>
        /// The rectangle dragged on the screen opens the zoom window on that part of its frame.
        /// </summary>
        private void viewScreen_LeftMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Normalizes a drag made in any direction. Example: press at (300,200) and release at
            // (100,50) give left 100, top 50, right 300, bottom 200, so width 200 and height 150.
            System.Drawing.Rectangle zoomRect = System.Drawing.Rectangle.FromLTRB(Math.Min(zoomStart.X, e.X), Math.Min(zoomStart.Y, e.Y), Math.Max(zoomStart.X, e.X), Math.Max(zoomStart.Y, e.Y));
            zoomRect.Intersect(viewScreen.ClientRectangle);
            // A plain click gives zero width after clipping and opens nothing. An already open
            // zoom window also blocks a new one.
            if (zoomRect.Width == 0 || zoomRect.Height == 0 || zoomWindow != null)
            {
                return;
            }

            // The frame must be on disk before the ZoomWindow is built from it.
            SaveScreen(zoomcapPath);
            zoomWindowOn = true;
            zoomWindow = new ZoomWindow(zoomRect.Left, zoomRect.Top, zoomRect.Right, zoomRect.Bottom, zoomRect.Width, zoomRect.Height);
            // Clearing the field on close lets the next drag open a new zoom window.
            zoomWindow.Closed += (s, args) => zoomWindow = null;
            zoomWindow.Show();
        }

        private void SaveScreen(string path)
        {
            // The bitmap matches the client size, and a zero-sized client makes the Bitmap
            // constructor throw.
            using (System.Drawing.Bitmap frame = new System.Drawing.Bitmap(viewScreen.ClientSize.Width, viewScreen.ClientSize.Height))
            {
                viewScreen.DrawToBitmap(frame, viewScreen.ClientRectangle);
                frame.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }

        private void btnCapture_Click(object sender, RoutedEventArgs e)
        {
            // CreateDirectory does nothing when the folder exists. Numbers pad to four digits, for
            // example 7 becomes capture0007.jpg, and an existing file with the same name is
            // overwritten.
            Directory.CreateDirectory(capturePath);
            captureCount++;
            SaveScreen(Path.Combine(capturePath, "capture" + captureCount.ToString("D4") + ".jpg"));

            if (zoomWindow != null)
            {
                // The zoom window keeps zoomcap.jpg open until it reloads it.
                zoomWindow.myBitmap.StreamSource.Dispose();
                // The current frame replaces zoomcap.jpg before SetBimtmapCnt is called on the
                // open window.
                SaveScreen(zoomcapPath);
                zoomWindow.SetBimtmapCnt();
            }
        }

        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the dialog closes, and Topmost is then reapplied because the
            // dialog may change alwayTop.
            ViewConfigWindow configWindow = new ViewConfigWindow() { Owner = this };
            // The viewer keeps no file list: what is open belongs to the old model.
            configWindow.FileListInit += CloseAllMedia;
            // captureCount is not re-read here, so numbering carries over into the new folder.
            configWindow.CapturePathSet += (path) => capturePath = path;
            configWindow.ShowDialog();
            Topmost = RegistryManager.alwayTop;
        }

        /// <summary>
        /// Closing raises the zoom window's Closed handler, which clears zoomWindow.
        /// </summary>
        private void CloseAllMedia()
        {
            if (zoomWindow != null)
            {
                zoomWindow.Close();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CloseAllMedia();
            // Saved under the current capturePath, which may have been changed in the config
            // dialog.
            new File().SaveCountToFile(captureCount, capturePath);
        }

        /// <summary>
        /// The capture count, kept in a file in the capture folder so that numbering continues
        /// across runs.
        /// </summary>
        public class File
        {
            private const string countFile = "CaptureCount.txt";

            public void SaveCountToFile(int count, string path)
            {
                Directory.CreateDirectory(path);
                // Writes the count as plain decimal text, replacing any earlier value.
                System.IO.File.WriteAllText(Path.Combine(path, countFile), count.ToString());
            }

            public int ReadCountFromFile(string path)
            {
                int count;
                string countPath = Path.Combine(path, countFile);
                // TryParse allows surrounding whitespace, so "12\r\n" gives 12. A missing file or
                // non-numeric text gives 0.
                return System.IO.File.Exists(countPath) && int.TryParse(System.IO.File.ReadAllText(countPath), out count) ? count : 0;
            }
        }

        /// <summary>
        /// The password is stored only when both fields are filled and CompareTo returns 0. The
        /// creation overlay is then hidden.
        /// </summary>
        private void btnpwOK_Click(object sender, RoutedEventArgs e)
        {
            strpassword = tbnewpw.Password;
            strconfirm = tbconfirmpw.Password;

            if (strpassword.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(GetResourceString("STR_BB_PW_STRING_01"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (strconfirm.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(GetResourceString("STR_BB_PW_STRING_04"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            int r = strpassword.CompareTo(strconfirm);

            if (r != 0)
            {
                System.Windows.Forms.MessageBox.Show(GetResourceString("STR_BB_PW_STRING_05"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            RegistryManager.SetPasswodValue(strpassword);
            createPassword.Visibility = System.Windows.Visibility.Hidden;
        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {


        }

        /// <summary>
        /// Checks run in this order: an empty entry, then no stored password, then a mismatch, each
        /// with its own message. A match hides modelSelect, which shows the video host.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string getpassword = tbpassword.Password;
            string password = RegistryManager.GetPasswodValue();

            if (getpassword.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(GetResourceString("STR_BB_PW_STRING_01"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (password.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(GetResourceString("STR_BB_PW_STRING_06"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            int r = password.CompareTo(getpassword);

            if (r != 0)
            {
                System.Windows.Forms.MessageBox.Show(GetResourceString("STR_BB_PW_STRING_07"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            modelSelect.Visibility = System.Windows.Visibility.Hidden;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            foreach (Process bbZoom in Process.GetProcesses())
            {
                if (bbZoom.ProcessName.StartsWith("BBZoomWindow"))
                {
                    bbZoomWindow.Kill();
                    break;
                }
            }

            foreach (Process bbFileRepair in Process.GetProcesses())
            {
                if (bbFileRepair.ProcessName.StartsWith("FileRepairerAppWinGUI"))
                {
                    bbRecoveryWindow.Kill();
                    break;
                }
            }
            // Close raises Window_Closing, so the count is saved again with the same value before
            // the process is ended.
            CloseAllMedia();

            File file = new File();
            file.SaveCountToFile(captureCount, capturePath);
            Close();

            // Ends the process at once instead of waiting for the application to shut down.
            Process.GetCurrentProcess().Kill();
        }

        private void tbpassword_PasswordChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Performs the same shutdown sequence as btnCancel_Click, from the password-creation
        /// overlay.
        /// </summary>
        private void btnpwCancel_Click(object sender, RoutedEventArgs e)
        {
            foreach (Process bbZoom in Process.GetProcesses())
            {
                if (bbZoom.ProcessName.StartsWith("BBZoomWindow"))
                {
                    bbZoomWindow.Kill();
                    break;
                }
            }

            foreach (Process bbFileRepair in Process.GetProcesses())
            {
                if (bbFileRepair.ProcessName.StartsWith("FileRepairerAppWinGUI"))
                {
                    bbRecoveryWindow.Kill();
                    break;
                }
            }
            CloseAllMedia();

            File file = new File();
            file.SaveCountToFile(captureCount, capturePath);
            Close();
            Process.GetCurrentProcess().Kill();
        }
    }
}
