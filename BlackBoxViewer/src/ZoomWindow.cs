/*
 * Shows an enlarged crop of zoomcap.jpg, which is read from the directory of the running assembly.
 * The constructor stores the crop origin and size, the Loaded handler reads the file into a
 * BitmapImage and crops it, and the slider scales the displayed size from the crop size.
 * SetBimtmapCnt reloads the file for callers that rewrite it. Unloading clears
 * MainWindow.zoomWindowOn, releases the stream and deletes the file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Printing;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Reflection;

using BBLangRes;

namespace Lorvotro.BlackBox
{
    /// <summary>
    /// ZoomWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ZoomWindow : Window
    {
        /// <summary>
        /// Top-left pixel of the crop within zoomcap.jpg.
        /// </summary>
        private int s_X;
        private int s_Y;

        public BitmapImage myBitmap;
        public CroppedBitmap croppedImage;

        /// <summary>
        /// Crop size in pixels, which is also the displayed size at slider value 1.
        /// </summary>
        private int zoomWidth = 0;
        private int zoomHeight = 0;

        string currentfullPath;
        string currentObject;
        string currentPath;

        public ZoomWindow(int st_X, int st_Y, int ed_X, int ed_Y, int z_Width, int z_Height)
        {
            s_X = st_X;
            s_Y = st_Y;
            zoomWidth = z_Width;
            zoomHeight = z_Height;

            this.SizeToContent = System.Windows.SizeToContent.Manual;
            this.Loaded += new RoutedEventHandler(ZoomWindow_Loaded);
            this.Unloaded += new RoutedEventHandler(ZoomWindow_Unloaded);
            InitializeComponent();
        }

        private void ZoomWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            MainWindow.zoomWindowOn = false;
            // The stream is disposed before File.Delete because an open FileStream keeps the file
            // in use.
            if (myBitmap.StreamSource != null)
            {
                myBitmap.StreamSource.Dispose();
            }
            if (File.Exists(currentPath + "\\zoomcap.jpg"))
            {
                File.Delete(currentPath + "\\zoomcap.jpg");
            }
        }

        private string GetResourceString(string strID)
        {
            return (string)FindResource(strID);
        }

        private void ZoomWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                myImage.Width = zoomWidth;
                myImage.Height = zoomHeight;

                currentObject = Assembly.GetExecutingAssembly().Location;
                currentPath = Path.GetDirectoryName(currentObject);
                currentfullPath = currentPath + "\\zoomcap.jpg";

                this.myBitmap = new BitmapImage();
                myBitmap.BeginInit();
                this.myBitmap.StreamSource = new FileStream(currentfullPath, FileMode.Open, System.IO.FileAccess.Read);
                // OnLoad decodes the whole image at EndInit, so the bitmap stays usable after its
                // stream is closed.
                this.myBitmap.CacheOption = BitmapCacheOption.OnLoad;
                this.myBitmap.EndInit();

                // A missing file or a crop rectangle outside the image fails here, which shows the
                // localized STR_BB_MSG_STRING_10 message and closes the window.
                this.croppedImage = new CroppedBitmap(myBitmap, new Int32Rect(s_X, s_Y,  zoomWidth, zoomHeight));
                myImage.Source = croppedImage;
            }
            catch (Exception)
            {
                MessageBox.Show(GetResourceString("STR_BB_MSG_STRING_10"));
                this.Close();
            }

            this.zoomSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(zoomSlider_ValueChanged);
            this.zoomSlider.MouseWheel += new MouseWheelEventHandler(zoomSlider_MouseWheel);
        }

        private void zoomSlider_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
        }

        private void zoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The shown size scales from the crop size while the crop rectangle stays the same:
            // with a 160 × 120 crop and a slider value of 2, the image becomes 320 × 240.
            myImage.Width = zoomWidth * e.NewValue;
            myImage.Height = zoomHeight * e.NewValue;
            this.croppedImage = new CroppedBitmap(myBitmap, new Int32Rect(s_X, s_Y, zoomWidth, zoomHeight));
            myImage.Source = croppedImage;
        }

        /// <summary>
        /// Reloads zoomcap.jpg after it has been rewritten and crops it again with the same
        /// rectangle, disposing the previous stream first so the file is released. currentPath is
        /// set in the Loaded handler, so this must be called after the window has loaded.
        /// </summary>
        public void SetBimtmapCnt()
        {
            currentfullPath = currentPath + "\\zoomcap.jpg";

            if (myBitmap.StreamSource != null)
            {
                myBitmap.StreamSource.Dispose();
            }
            this.myBitmap = new BitmapImage();
            myBitmap.BeginInit();
            this.myBitmap.StreamSource = new FileStream(currentfullPath, FileMode.Open, System.IO.FileAccess.Read);
            this.myBitmap.CacheOption = BitmapCacheOption.OnLoad;
            this.myBitmap.EndInit();

            this.croppedImage = new CroppedBitmap(myBitmap, new Int32Rect(s_X, s_Y, zoomWidth , zoomHeight));
            myImage.Source = croppedImage;
        }
    }
}
