using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GARRALIA.Wpf.View
{
    public class AutoGrayableImage : Image
    {
        /// <summary>
        /// Registered once per type, so every AutoGrayableImage reacts to IsEnabled changes through
        /// the handler below instead of needing a style or trigger.
        /// </summary>
        static AutoGrayableImage()
        {
            // Override the metadata of the IsEnabled property.
            IsEnabledProperty.OverrideMetadata(typeof(AutoGrayableImage),
                new FrameworkPropertyMetadata(true, OnAutoGreyScaleImageIsEnabledPropertyChanged));
        }

        private static void OnAutoGreyScaleImageIsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            var image = source as AutoGrayableImage;

            var value = Convert.ToBoolean(args.NewValue);

            if (image == null) return;
            // Disabling grays Source only when it is a bitmap, and enabling unwraps only the
            // FormatConvertedBitmap set here; any other Source is kept as it is.
            if (!value)
            {
                var baseImage = image.Source as BitmapSource;
                if (baseImage == null) return;

                // convert BitmapImage - BitmapSource - FormatConvertedBitmap to allow map the image to opacity mask
                image.Source = new FormatConvertedBitmap(baseImage, PixelFormats.Gray32Float, null, 0);

                // Gray32Float drops the alpha channel, so the original bitmap is reused as an
                // opacity mask to keep transparent areas transparent.
                image.OpacityMask = new ImageBrush(baseImage);
            }
            else
            {
                // Unwraps the converter to get back the colour bitmap it was built from.
                var converted = image.Source as FormatConvertedBitmap;
                if (converted != null) image.Source = converted.Source;
                image.OpacityMask = null;
            }
        }
    }
}
