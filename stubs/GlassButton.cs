// Replacement for Glass.GlassButton (a third-party glass-look button that is not served here):
// a plain Button with the GlowColor property that Form1's designer sets. The glass painting is not
// reproduced; the glow colour is kept only.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Glass
{
    public class GlassButton : Button
    {
        private Color mGlowColor = Color.White;

        [Category("Appearance"), DefaultValue(typeof(Color), "White")]
        public Color GlowColor
        {
            get { return mGlowColor; }
            set { mGlowColor = value; }
        }
    }
}
