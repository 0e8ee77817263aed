/*
 * Label that shows its HTMLcontent string as formatted text.
 */
namespace Sollavex.Textformat.WPF
{
    using System.Windows;
    using System.Windows.Controls;

    public class HTMLlabel : System.Windows.Controls.Label
    {
        public static readonly DependencyProperty HTMLcontentProperty = DependencyProperty.Register("HTMLcontent", typeof(string), typeof(HTMLlabel), new UIPropertyMetadata(null, OnHTMLcontentChanged));
        public virtual string HTMLcontent
        {
            get
            {
                return (string)GetValue(HTMLcontentProperty);
            }
            set
            {
                SetValue(HTMLcontentProperty, value);
            }
        }
        /// <summary>
        /// On every change, it builds a new TextBlock with the label's current font family and size
        /// and renders the markup into it. A null value becomes an empty TextBlock. Font changes
        /// made later are not carried over until HTMLcontent changes again.
        /// </summary>
        private static void OnHTMLcontentChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            TextBlock tb = new TextBlock();
            string HTMLcontent = e.NewValue?.ToString() ?? "";
            HTMLlabel lab = d as HTMLlabel;
            tb.FontFamily = lab.FontFamily;
            tb.FontSize = lab.FontSize;
            HTMLformat.WriteIntoTextBlock(tb, HTMLcontent);
            lab.Content = tb;
        }
    }
}
