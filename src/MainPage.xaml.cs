/*
 * Merges two HTML documents stored as resources in this assembly, saves the result as HTML to a
 * file the user picks, and then shows it as pages in a book control. The merge runs from the first
 * button's click, which shows the save dialog before anything is loaded. Another button raises the
 * zoom slider.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Reflection;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.FormatProviders.Html;
using System.IO;

namespace SilverlightApplication1
{
	public partial class MainPage : UserControl
	{
		/// <summary>
		/// Feeds the book control the pages of the merged document once MergeDocuments assigns it.
		/// </summary>
		RadDocumentBindingSource bindingSource = new RadDocumentBindingSource();

		public MainPage()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Builds a relative URI of the form "/AssemblyName;component/resource", which
		/// Application.GetResourceStream resolves to a file compiled into this assembly.
		/// </summary>
		private Uri GetResourceUri(string resource)
		{
			AssemblyName assemblyName = new AssemblyName(this.GetType().Assembly.FullName);
			string uriString = string.Format("/{0};component/{1}", assemblyName.Name, resource);
			return new Uri(uriString, UriKind.Relative);
		}

		/// <summary>
		/// Called after each import and after the merge, so every document is laid out before
		/// selection, caret moves and export.
		/// </summary>
		private void MeasureAndArrangeInDefaultSize(RadDocument document)
		{
			document.Measure(RadDocument.MAX_DOCUMENT_SIZE);
			document.Arrange(new RectangleF(PointF.Empty, document.DesiredSize));
		}

		private void MergeDocuments()
		{
			// Choose the target file - check dialog result
			SaveFileDialog dialog = new SaveFileDialog();
			// ShowDialog returns a nullable bool, so a cancel (false) and null both skip the merge
			// and no file is written.
			if (dialog.ShowDialog() == true)
			{
				// Load two files
				HtmlFormatProvider provider = new HtmlFormatProvider();
				RadDocument doc1;
				using (Stream stream = Application.GetResourceStream(this.GetResourceUri(@"Documents\HtmlDoc1.html")).Stream)
					doc1 = provider.Import(stream);
				MeasureAndArrangeInDefaultSize(doc1);

				RadDocument doc2;
				using (Stream stream = Application.GetResourceStream(this.GetResourceUri(@"Documents\HtmlDoc2.html")).Stream)
					doc2 = provider.Import(stream);
				MeasureAndArrangeInDefaultSize(doc2);

				// Select all document elements by hitting Ctrl+A and copy all elements by hitting Ctrl+C on the second file
				doc2.Selection.SelectAll();
				// The copy comes from the second document and is inserted into the first after a
				// newline span.
				DocumentFragment selectedDocumentElements = doc2.Selection.CopySelectedDocumentElements();

				// Set the caret at the end of the first opened document by placing it after the last position
				doc1.CaretPosition.MoveToLastPositionInDocument();
				// Add a line break
				doc1.InsertInline(new Span(Environment.NewLine));
				// Paste the copied document elements by hitting Ctrl+V
				doc1.InsertFragment(selectedDocumentElements);
				MeasureAndArrangeInDefaultSize(doc1);

				// Export runs before the paged layout settings below, so the saved HTML does not
				// depend on them.
				using (Stream stream = dialog.OpenFile())
					provider.Export(doc1, stream);
				doc1.Measure(RadDocument.MAX_DOCUMENT_SIZE);
				doc1.Arrange(new RectangleF(PointF.Empty, doc1.DesiredSize));
				// Switches to 700 by 700 pages with 55 margins, and UpdateLayout applies them
				// before the book is bound.
				doc1.LayoutMode = DocumentLayoutMode.Paged;
				doc1.DefaultPageLayoutSettings.Width = 700;
				doc1.DefaultPageLayoutSettings.Height = 700;
				doc1.SectionDefaultPageMargin = new Telerik.Windows.Documents.Layout.Padding(55);
				doc1.Sections.First.PageMargin = new Telerik.Windows.Documents.Layout.Padding(55);
				doc1.UpdateLayout();
				// Returns the book to the first page, then gives the same document to the view
				// manager and the binding source.
				book.RightPageIndex = 0;
				viewManager.Document = doc1;
				this.bindingSource.Document = doc1;
				this.book.ItemsSource = this.bindingSource;
			}
		}

		private void button1_Click(object sender, RoutedEventArgs e)
		{
			this.MergeDocuments();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// Each click adds 0.1 to the zoom, and the slider's Maximum limits the value.
			this.zoomSlider.Value += 0.1;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
		}
	}
}
