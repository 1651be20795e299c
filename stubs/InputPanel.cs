// Stand-in for the device's soft input panel (Microsoft.WindowsCE.Forms.InputPanel): there is
// no panel on this machine, so Enabled only records the state and raises EnabledChanged.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        private bool enabled;

        public event EventHandler EnabledChanged;

        /// <summary>
        /// Whether the panel is shown.
        /// </summary>
        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                if (this.enabled != value)
                {
                    this.enabled = value;
                    if (this.EnabledChanged != null)
                    {
                        this.EnabledChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The panel's place on a 240 x 320 screen: the bottom 80 pixels above the menu bar.
        /// </summary>
        public Rectangle Bounds
        {
            get { return new Rectangle(0, 160, 240, 80); }
        }
    }
}
