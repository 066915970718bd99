/*
 * Property-grid editor for Uri values that opens a file dialog and returns a new Uri for the
 * chosen file, or the unchanged value when the dialog is cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Mivotor.Common.Forms
{
    internal class UriTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            Uri currentValue = value as Uri;

            // A null or non-file value leaves the dialog with no starting file name.
            if (currentValue != null && currentValue.IsFile)
            {
                fileDialog.FileName = currentValue.LocalPath;
            }

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                return new Uri(fileDialog.FileName);
            }

            return value;
        }
    }
}
