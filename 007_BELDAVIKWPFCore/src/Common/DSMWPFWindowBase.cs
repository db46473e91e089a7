using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BELDAVIK.WPF.Core.Common
{
    public abstract class DSMWPFWindowBase : Window
    {
        #region Fields
        //Load the DSM icon into memory once and keep it available
        private static BitmapFrame _icon = CreateIcon();
        #endregion
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            Icon = _icon;
        }
        /// <summary>
        /// Create the BitmapFrame of the DSM icon (Should only ever be created once).
        /// </summary>
        /// <returns>A BitmapFrame of the bitmap to set in Icon property</returns>
        private static BitmapFrame CreateIcon()
        {
            var mtmFace = Properties.Resources.DSM;

            var memStream = new System.IO.MemoryStream();
            mtmFace.Save(memStream, System.Drawing.Imaging.ImageFormat.Png);

            // Save leaves the stream position at its end, so decoding has to start again from the
            // first byte.
            memStream.Seek(0, System.IO.SeekOrigin.Begin);

            // The stream is left open because the frame may still decode from it after creation.
            _icon = BitmapFrame.Create(memStream);
            return _icon;
        }  
    }
}
