/*
 * Loads a user-picked file into the whole document of a RichTextBox, or saves that document to a
 * user-picked file. Both dialogs share one filter, and both use WholeDocument for the content
 * range and DataFormat to choose RTF or plain text. Errors are shown in a message box and not
 * rethrown.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;

namespace WPFDynamicTabExCs
{
    /// <summary>
    /// Opens and saves the whole document of a RichTextBox as a Rich Text or plain text file.
    /// </summary>
    public class FileIO
    {
        private const string Filter = "Rich Text (*.rtf)|*.rtf|Text (*.txt)|*.txt";

        public string OpenFileDlg(RichTextBox richTextBox)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = Filter;

            // On cancel or a failed read the header is plain "Document", which CorrectTabHeaders
            // numbers like any other document.
            if (openFileDialog.ShowDialog() != true)
                return "Document";

            try
            {
                // TextRange.Load replaces the range's content with the file's, so a read that
                // fails ends in the catch below.
                using (FileStream fileStream = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read))
                    this.WholeDocument(richTextBox).Load(fileStream, this.DataFormat(openFileDialog.FileName));
                // Only the name is returned, so "docs/notes.rtf" yields "notes.rtf".
                return Path.GetFileName(openFileDialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "Document";
            }
        }

        public void SaveAsFileDlg(RichTextBox richTextBox)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = Filter;

            if (saveFileDialog.ShowDialog() != true)
                return;

            try
            {
                // FileMode.Create truncates an existing file before writing.
                using (FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create))
                    this.WholeDocument(richTextBox).Save(fileStream, this.DataFormat(saveFileDialog.FileName));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The range spans ContentStart to ContentEnd, so every block is loaded over or written.
        /// </summary>
        private TextRange WholeDocument(RichTextBox richTextBox)
        {
            return new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
        }

        private string DataFormat(string fileName)
        {
            // The check ignores case, so "A.RTF" is RTF, while any other extension, or none, saves
            // plain text without formatting.
            return Path.GetExtension(fileName).Equals(".rtf", StringComparison.OrdinalIgnoreCase) ? DataFormats.Rtf : DataFormats.Text;
        }
    }
}
