/*
 * Wraps a touch button's content in a Border whose background switches between two colors as the
 * pressed state changes, and builds text and image buttons on top of that wrapper. The constructor
 * places the given child inside a new Border and makes that Border the button's Child. The color
 * properties and PressedChanged then act on that Border, and the derived buttons reach their inner
 * TextBlock or ImageElement through Border.Child.
 */
namespace PixelEngine
{
    /// <summary>
    /// A button that adjusts its background color based on the pressed/unpressed state of the button.
    /// </summary>
    public class BorderedTouchButton : TouchButton
    {
        /// <summary>
        /// Default colors are black when idle and mid gray (128, 128, 128) while pressed.
        /// </summary>
        private PixColor unpressedBackgroundColor = PixColor.Black;
        private PixColor pressedBackgroundColor = new PixColor(128, 128, 128, 255);

        public PixColor BorderColor
        {
            get
            {
                // Relies on Child still being the Border set in the constructor.
                return ((Border)Child).BorderColor;
            }
            set
            {
                ((Border)Child).BorderColor = value;
            }
        }

        public PixColor UnpressedBackgroundColor
        {
            get
            {
                return unpressedBackgroundColor;
            }
            set
            {
                unpressedBackgroundColor = value;
                // Reapplies the background at once, so the new color shows without waiting for the
                // next change of the pressed state.
                PressedChanged();
            }
        }

        public PixColor PressedBackgroundColor
        {
            get
            {
                return pressedBackgroundColor;
            }
            set
            {
                pressedBackgroundColor = value;
                PressedChanged();
            }
        }

        public BorderedTouchButton(string name, UIElement child) : base(name)
        {
            // Field initializers run before this body, so UnpressedBackgroundColor already holds
            // black here and the border starts out in its unpressed color.
            Border border = new Border()
            {
                BorderColor = PixColor.White,
                BackgroundColor = UnpressedBackgroundColor,
                BorderThickness = 2f,
                Child = child
            };

            Child = border;
        }

        protected override void PressedChanged()
        {
            // Guards calls made while no child is set.
            if (Child != null)
            {
                // Only the Border's background changes; its border color and the inner child stay
                // as they are.
                Child.BackgroundColor = Pressed ? PressedBackgroundColor : UnpressedBackgroundColor;
            }
        }
    }

    /// <summary>
    /// A bordered touch button containing text in the center.
    /// </summary>
    public class TextTouchButton : BorderedTouchButton
    {
        /// <summary>
        /// Read once per constructor call, so changing these affects only buttons created
        /// afterward.
        /// </summary>
        public static float DefaultTextHorizontalPadding = 20f;
        public static float DefaultTextVerticalPadding = 20f;

        private TextBlock textBlock;

        public string Text
        {
            get
            {
                return textBlock.Text;
            }
            set
            {
                textBlock.Text = value;
            }
        }

        public PixFont Font
        {
            get
            {
                return textBlock.Font;
            }
            set
            {
                textBlock.Font = value;
            }
        }

        public PixColor TextColor
        {
            get
            {
                return textBlock.TextColor;
            }
            set
            {
                textBlock.TextColor = value;
            }
        }

        public float TextHorizontalPadding
        {
            get
            {
                return textBlock.HorizontalPadding;
            }
            set
            {
                textBlock.HorizontalPadding = value;
            }
        }

        public float TextVerticalPadding
        {
            get
            {
                return textBlock.VerticalPadding;
            }
            set
            {
                textBlock.VerticalPadding = value;
            }
        }

        /// <summary>
        /// The button's name doubles as its label text.
        /// </summary>
        public TextTouchButton(string name) : this(name, name)
		{
			
		}

        public TextTouchButton(string name, string text) : base(name, new TextBlock()
        {
            Text = text,
            
            HorizontalPadding = DefaultTextHorizontalPadding,
            HorizontalAlignment = EHorizontalAlignment.Center,
            
            VerticalPadding = DefaultTextVerticalPadding,
            VerticalAlignment = EVerticalAlignment.Center
        })
        {
            // Keeps a direct handle on the TextBlock passed to the base constructor, found one
            // level down inside the Border, so the text properties can forward to it.
            textBlock = (TextBlock)((Border)Child).Child;
        }
    }

    /// <summary>
    /// A bordered touch button containing a PixImage instance.
    /// </summary>
    public class ImageTouchButton : BorderedTouchButton
    {
        /// <summary>
        /// As with the text padding defaults, only buttons built after a change see the new value.
        /// </summary>
        public static float DefaultImageHorizontalPadding = 20f;
        public static float DefaultImageVerticalPadding = 20f;

        private ImageElement imageElement;

        public float ImageHorizontalPadding
        {
            get
            {
                return imageElement.HorizontalPadding;
            }
            set
            {
                imageElement.HorizontalPadding = value;
            }
        }

        public float ImageVerticalPadding
        {
            get
            {
                return imageElement.VerticalPadding;
            }
            set
            {
                imageElement.VerticalPadding = value;
            }
        }

        /// <summary>
        /// Resolves the image by name through the game instance, then delegates to the PixImage
        /// constructor.
        /// </summary>
        public ImageTouchButton(string name, string imageName) : this(name, PixGame.Instance.GetImage(imageName))
        {
        }

        public ImageTouchButton(string name, PixImage image) : base(name, new ImageElement()
        {
            Image = image,

            HorizontalPadding = DefaultImageHorizontalPadding,
            HorizontalAlignment = EHorizontalAlignment.Center,
            
            VerticalPadding = DefaultImageVerticalPadding,
            VerticalAlignment = EVerticalAlignment.Center
        })
        {
            // Same lookup as in the text button: the ImageElement sits inside the Border, and the
            // padding properties forward to it.
            imageElement = (ImageElement)((Border)Child).Child;
        }
    }
}
