// Stand-in for Telerik RadControls for Silverlight: documents as plain text, laid out in character cells of 7 by 16 pixels.
using System.Collections;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using AngleSharp.Html.Parser;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Controls
{
	public class RadButton : FrameworkElement
	{
		public event EventHandler<RoutedEventArgs> Click;
		public object Content { get; set; }

		internal void OnClick() => this.Click?.Invoke(this, new RoutedEventArgs());

		public override string ToString() => "[" + this.Content + "]\n";
	}

	public class RadSlider : FrameworkElement
	{
		public double Value { get; set => field = Math.Clamp(value, 0, 1); }

		public override string ToString() => "<" + this.Value.ToString("0.##") + ">\n";
	}

	public class RadBook : FrameworkElement
	{
		public int RightPageIndex;
		public IEnumerable ItemsSource = new object[0];

		public override string ToString() => string.Concat(this.ItemsSource.Cast<object>().Select((page, index) => "- " + (index + 1) + " -\n" + page).Skip(this.RightPageIndex));
	}

	public class DocumentViewManager : FrameworkElement
	{
		public RadDocument Document;
	}
}

namespace Telerik.Windows.Documents
{
	public class RadDocumentBindingSource : IEnumerable
	{
		public RadDocument Document;

		public IEnumerator GetEnumerator() => this.Document.Pages.GetEnumerator();
	}

	public class DocumentPosition(RadDocument document)
	{
		public int Offset;

		public void MoveToLastPositionInDocument() => this.Offset = document.Text.Length;
	}

	public class DocumentSelection(RadDocument document)
	{
		private string selectedText = "";

		public void SelectAll() => this.selectedText = document.Text;

		public DocumentFragment CopySelectedDocumentElements() => new DocumentFragment(this.selectedText);
	}
}

namespace Telerik.Windows.Documents.Layout
{
	public record struct Padding(int All);
}

namespace Telerik.Windows.Documents.Model
{
	public enum DocumentLayoutMode
	{
		Flow,
		Paged
	}

	public record Span(string Text);

	public record DocumentFragment(string Text);

	public class Section
	{
		public Padding PageMargin;
	}

	public class SectionCollection
	{
		public Section First = new Section();
	}

	public class PageLayoutSettings
	{
		public int Width, Height;
	}

	public class RadDocument
	{
		public static readonly SizeF MAX_DOCUMENT_SIZE = new SizeF(float.MaxValue, float.MaxValue);

		public string Text = "";
		public DocumentSelection Selection;
		public DocumentPosition CaretPosition;
		public SizeF DesiredSize;
		public DocumentLayoutMode LayoutMode;
		public PageLayoutSettings DefaultPageLayoutSettings = new PageLayoutSettings();
		public Padding SectionDefaultPageMargin;
		public SectionCollection Sections = new SectionCollection();
		public List<string> Pages = new List<string>();

		public RadDocument()
		{
			this.Selection = new DocumentSelection(this);
			this.CaretPosition = new DocumentPosition(this);
		}

		/// <summary>
		/// Measure only takes the offered size as the desired size in this stub, and Arrange does
		/// nothing, unlike RadDocument, which lays out its content.
		/// </summary>
		public void Measure(SizeF availableSize) => this.DesiredSize = availableSize;

		public void Arrange(RectangleF finalRect)
		{
		}

		public void InsertInline(Span span)
		{
			this.Text = this.Text.Insert(this.CaretPosition.Offset, span.Text);
			this.CaretPosition.Offset += span.Text.Length;
		}

		public void InsertFragment(DocumentFragment fragment) => this.InsertInline(new Span(fragment.Text));

		public void UpdateLayout()
		{
			if (this.LayoutMode == DocumentLayoutMode.Paged)
			{
				int margins = 2 * this.Sections.First.PageMargin.All;
				string columns = "" + (this.DefaultPageLayoutSettings.Width - margins) / 7;
				// A line takes the words that fit in its columns, or the first columns of a longer word.
				IEnumerable<string> lines = this.Text.Split('\u2029', '\n').SelectMany(paragraph => Regex.Matches(paragraph, "(?! ).{1," + columns + "}(?= |$)|(?! ).{" + columns + "}|^$")).Select(line => line.Value + "\n");
				this.Pages = lines.Chunk((this.DefaultPageLayoutSettings.Height - margins) / 16).Select(page => string.Concat(page)).ToList();
			}
		}
	}
}

namespace Telerik.Windows.Documents.FormatProviders.Html
{
	public class HtmlFormatProvider
	{
		/// <summary>
		/// Import keeps only the whitespace-collapsed text of each body child as one paragraph in
		/// this stub, dropping the formatting Telerik's provider keeps.
		/// </summary>
		public RadDocument Import(Stream input)
		{
			return new RadDocument { Text = string.Join('\u2029', new HtmlParser().ParseDocument(input).Body.Children.Select(block => Regex.Replace(block.TextContent, @"\s+", " ").Trim())) };
		}

		public void Export(RadDocument document, Stream output)
		{
			using StreamWriter writer = new StreamWriter(output);
			// Export writes only plain paragraphs with line breaks in this stub, with none of the
			// formatting Telerik's provider writes.
			writer.Write("<html><body>\n" + string.Concat(document.Text.Split('\u2029').Select(paragraph => "<p>" + WebUtility.HtmlEncode(paragraph).Replace("\n", "<br>") + "</p>\n")) + "</body></html>\n");
		}
	}
}
