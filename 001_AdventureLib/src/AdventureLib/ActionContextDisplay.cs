/*
 * Builds a small translucent panel with two rows: one for the interact action and one for the item
 * action. Each row pairs an input hint (a key label, a gamepad button image or a touch label) with
 * a text block. The display type passed at construction picks the hint, and it cannot change
 * afterwards. Callers push the current action strings through SetText. SetText shows only the rows
 * whose text is non-empty and hides the whole panel when both are empty.
 */
using System;
using PixelEngine;

namespace AdventureLib
{
    public class ActionContextDisplay : VerticalStack
    {
        /// <summary>
        /// Holds the interact hint followed by interactText; SetText toggles its visibility as one
        /// unit.
        /// </summary>
        HorizontalStack interactDisplay;
        
        TextBlock interactText;

        HorizontalStack itemDisplay;
        TextBlock itemText;

        /// <summary>
        /// The panel starts hidden, so nothing shows until SetText supplies some text.
        /// </summary>
        public ActionContextDisplay(PixFont font, PixColor labelColor, PixColor textColor, EActionContextDisplayType displayType)
        {
            this.HorizontalPadding = PixGame.PixelScale;
            this.VerticalPadding = PixGame.PixelScale;
            this.BackgroundColor = new PixColor(0, 0, 0, 64);
            this.Visible = false;

            interactDisplay = new HorizontalStack();
            // If displayType matches none of the three cases, no hint is added and the row holds
            // only its text block.
            switch (displayType)
            {
                case EActionContextDisplayType.Keyboard:
                    interactDisplay.Children.Add(new TextBlock()
                    {
                        Text = "[x]  ",
                        Font = font,
                        TextColor = labelColor
                    });
                    break;
                case EActionContextDisplayType.GamePad:
                    interactDisplay.Children.Add(new ImageElement()
                    {
                        Image = PixGame.Instance.GetImage("ButtonA"),
                        HorizontalAlignment = EHorizontalAlignment.Left,
                        VerticalAlignment = EVerticalAlignment.Top,
                        HorizontalPadding = 5
                        
                    });
                    break;
                case EActionContextDisplayType.Touch:
                    interactDisplay.Children.Add(new TextBlock()
                    {
                        Text = "[Interact]  ",
                        Font = font,
                        TextColor = labelColor
                    });
                    break;
            }

            interactText = new TextBlock()
            {
                Font = font,
                TextColor = textColor,
                HorizontalAlignment = EHorizontalAlignment.Left,
                HorizontalPadding = 5
            };
            // The text block goes in after the hint, so it follows the hint within the horizontal
            // stack.
            interactDisplay.Children.Add(interactText);

            interactDisplay.Visible = false;
            this.Children.Add(interactDisplay);


            // The item row is built the same way as the interact row, with its own hint per
            // display type.
            itemDisplay = new HorizontalStack();
            switch (displayType)
            {
                case EActionContextDisplayType.Keyboard:
                    itemDisplay.Children.Add(new TextBlock()
                    {
                        Text = "[z]  ",
                        Font = font,
                        TextColor = labelColor
                    });
                    break;
                case EActionContextDisplayType.GamePad:
                    itemDisplay.Children.Add(new ImageElement()
                    {
                        Image = PixGame.Instance.GetImage("ButtonX"),
                        HorizontalAlignment = EHorizontalAlignment.Left,
                        VerticalAlignment = EVerticalAlignment.Top,
                        HorizontalPadding = 5
                    });
                    break;
                case EActionContextDisplayType.Touch:
                    itemDisplay.Children.Add(new TextBlock()
                    {
                        Text = "[Item]  ",
                        Font = font,
                        TextColor = labelColor
                    });
                    break;
            }

            itemText = new TextBlock()
            {
                Font = font,
                TextColor = textColor,
                HorizontalAlignment = EHorizontalAlignment.Left,
                HorizontalPadding = 5
            };
            itemDisplay.Children.Add(itemText);

            itemDisplay.Visible = false;
            this.Children.Add(itemDisplay);
        }

        /// <summary>
        /// Null and empty strings both count as no text. For example, SetText("Open Door", null)
        /// shows only the interact row and makes the panel visible, while SetText(null, "") hides
        /// both rows and the panel.
        /// </summary>
        public void SetText(string interact, string item)
        {
            interactText.Text = interact;
            itemText.Text = item;

            interactDisplay.Visible = !String.IsNullOrEmpty(interactText.Text);
            itemDisplay.Visible = !String.IsNullOrEmpty(itemText.Text);

            // The panel is visible whenever at least one row is, so an empty translucent box is
            // never shown.
            Visible = interactDisplay.Visible || itemDisplay.Visible;
        }
    }
}
