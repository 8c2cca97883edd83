/*
 * Shows one of four images as the button's content and switches between them when the mouse enters
 * or leaves, when the button is pressed or released, and when it is enabled or disabled. The Image
 * is built on Loaded, and after that only its Source changes. Each handler picks the normal,
 * hover, pressed or disabled image from IsEnabled, IsMouseOver and the pressed state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalneRex.Controls
{
    internal class HoverImageButton : Button
    {
        #region Properties
        /// <summary>
        /// Shown while the button is enabled and neither hovered nor pressed. Like the other three
        /// images, it is null by default.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register(nameof(NormalImage),
            typeof(ImageSource),
            typeof(HoverImageButton),
            new FrameworkPropertyMetadata(null));
        public ImageSource NormalImage
        {
            get => (ImageSource)GetValue(NormalImageProperty);
            set => SetValue(NormalImageProperty, value);
        }

        public static readonly DependencyProperty HoverImageProperty =
            DependencyProperty.Register(nameof(HoverImage),
            typeof(ImageSource),
            typeof(HoverImageButton),
            new FrameworkPropertyMetadata(null));
        public ImageSource HoverImage
        {
            get => (ImageSource)GetValue(HoverImageProperty);
            set => SetValue(HoverImageProperty, value);
        }

        public static readonly DependencyProperty PressedImageProperty =
            DependencyProperty.Register(nameof(PressedImage),
            typeof(ImageSource),
            typeof(HoverImageButton),
            new FrameworkPropertyMetadata(null));
        public ImageSource PressedImage
        {
            get => (ImageSource)GetValue(PressedImageProperty);
            set => SetValue(PressedImageProperty, value);
        }

        public static readonly DependencyProperty DisabledImageProperty =
            DependencyProperty.Register(nameof(DisabledImage),
            typeof(ImageSource),
            typeof(HoverImageButton),
            new FrameworkPropertyMetadata(null));
        public ImageSource DisabledImage
        {
            get => (ImageSource)GetValue(DisabledImageProperty);
            set => SetValue(DisabledImageProperty, value);
        }

        /// <summary>
        /// Created on Loaded and set as Content. The mouse and pressed handlers use it directly,
        /// but the IsEnabled handler checks for null because that change can come before Loaded.
        /// </summary>
        private Image _image;
        #endregion Properties

        #region Constructors
        public HoverImageButton()
        {
            Loaded += HoverImageButton_Loaded;
            MouseEnter += HoverImageButton_MouseEnter;
            MouseLeave += HoverImageButton_MouseLeave;
            IsEnabledChanged += HoverImageButton_IsEnabledChanged;
        }
        #endregion Constructors

        #region Private methods
        /// <summary>
        /// Each Loaded builds a fresh Image, so reloading the button replaces its Content.
        /// </summary>
        private void HoverImageButton_Loaded(object sender, RoutedEventArgs e)
        {
            _image = new Image
            {
                Source = IsEnabled ? NormalImage : DisabledImage
            };
            Content = _image;
        }

        private void HoverImageButton_MouseLeave(object sender, MouseEventArgs e)
        {
            _image.Source = IsEnabled ? NormalImage : DisabledImage;
        }

        private void HoverImageButton_MouseEnter(object sender, MouseEventArgs e)
        {
            _image.Source = IsEnabled ? HoverImage : DisabledImage;
        }

        /// <summary>
        /// Pressing shows PressedImage. On release it shows HoverImage if the pointer is still over
        /// the button, and NormalImage otherwise.
        /// </summary>
        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            _image.Source = (bool)e.NewValue ? PressedImage : (IsMouseOver ? HoverImage : NormalImage);
        }

        /// <summary>
        /// Resets to NormalImage or DisabledImage from the new IsEnabled value, even when the
        /// pointer is over the button.
        /// </summary>
        private void HoverImageButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_image == null)
            {
                return;
            }

            _image.Source = IsEnabled ? NormalImage : DisabledImage;
        }
        #endregion Private methods
    }
}
