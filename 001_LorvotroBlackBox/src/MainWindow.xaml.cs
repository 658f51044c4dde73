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
        private static string strpassword = "";
        private static string strconfirm = "";
        #endregion /* Private_Valuable_Constant */

        #region Constant Enum Values
        public enum BlackBox_ViewType { ONE_CHANNEL_VIEW, TWO_CHANNEL_FRONT_VIEW, TWO_CHANNEL_REAR_VIEW };
        public enum BlackBox_CurrentChannel { ONE_CHANNEL, TWO_CHANNEL };
        public enum BlackBoxViewSize { NORMAL_SIZE, MAX_SIZE, FULL_SIZE };
        public struct DEV_BROADCAST_VOLUME
        {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
        }
        #endregion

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
            CloseAllMedia();

            File file = new File();
            file.SaveCountToFile(captureCount, capturePath);
            Close();

            Process.GetCurrentProcess().Kill();
        }

        private void tbpassword_PasswordChanged(object sender, RoutedEventArgs e)
        {

        }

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
