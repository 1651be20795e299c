// Stand-in for the device's picture picker (Microsoft.WindowsMobile.Forms.SelectPictureDialog):
// it hands on to an OpenFileDialog for pictures.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public class SelectPictureDialog : IDisposable
    {
        private readonly OpenFileDialog dialog = new OpenFileDialog();

        public SelectPictureDialog()
        {
            this.dialog.Filter = "图片 (*.jpg;*.gif;*.png)|*.jpg;*.gif;*.png";
        }

        public string FileName
        {
            get { return this.dialog.FileName; }
        }

        public DialogResult ShowDialog()
        {
            return this.dialog.ShowDialog();
        }

        public void Dispose()
        {
            this.dialog.Dispose();
        }
    }
}
