/*
 * Colour table for the professional toolstrip renderer that paints a selected button in one fixed
 * colour. Giving the begin, middle and end of the gradient the same colour makes the highlight a
 * flat fill rather than a gradient.
 */
using System.Windows.Forms;
using System.Drawing;

namespace OpenDRIVE_Ctrl
{
    public class CustomColours : ProfessionalColorTable
    {
        private Color HighLightColour = Color.FromArgb(117, 127, 197);
        
        //When the button is selected change the color here
        public override Color ButtonSelectedGradientBegin
        {
            get
            {
                return HighLightColour;
            }
        }

        public override Color ButtonSelectedGradientEnd
        {
            get
            {
                return HighLightColour;
            }
        }

        public override Color ButtonSelectedGradientMiddle
        {
            get
            {
                return HighLightColour;
            }
        }
    }
}
