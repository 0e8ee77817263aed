/*
 * Replaces placeholders in braces inside a text with norm translations, for code and for XAML.
 * NormRepExtension binds a whole text to the indexer of the shared instance, and the indexer runs
 * the replacement. Invalidate makes those bindings run it again. The lookups go through
 * NormTranslator, so they follow NormTranslator's culture, not this class's KulturDesc.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;


namespace IsokorbKST.Projekt
{
    public class NormPlaceholderTranslator : INotifyPropertyChanged
    {
        #region private Felder

        private string _kulturDesc;
        private static CultureInfo _kultuInfo = new CultureInfo("de-DE");

        #endregion


        #region public Felder

        public string KulturDesc
        {
            get
            {
                return _kulturDesc;
            }
            set
            {
                _kulturDesc = value;
                _kultuInfo = new CultureInfo(_kulturDesc);
                Invalidate();
            }
        }

        public string this[string text]
        {
            get
            {
                return TranslateAllNormPlaceholder( text );
            }
        }

        public static string TranslateAllNormPlaceholder(string text)
        {
            // A placeholder is letters, digits and dots inside braces; a brace group holding an
            // underscore or any other sign does not match and stays as written.
            var match = Regex.Matches(text, @"{[0-9a-zA-Z.]+}");

            foreach (Match m in match)
            {
                var val = m.Value;
                // The key is the placeholder without its braces and dots; for example, "{N.Ed}"
                // gives "NEd" and "{Rd}" gives "Rd".
                var v = Regex.Replace(val, @"[\{\}]", "").Replace(".", "");

                var tgl = NormTranslator.GetNormTranslation(v);

                Regex rgx = new Regex(@"{[0-9a-zA-Z.]+}");
                // Replaces only the leftmost placeholder still in the text. Because earlier
                // placeholders are already gone, that is the one this match found, as long as no
                // inserted translation contains a brace pattern itself. For "{N.Ed} <= {Rd}", the
                // first pass replaces {N.Ed} with the NEd text and the second pass replaces {Rd}.
                text = rgx.Replace(text, tgl ?? v, 1);
            }

            return text;
        }

        #endregion


        #region Singleton

        static readonly NormPlaceholderTranslator instance = new NormPlaceholderTranslator();

        public static NormPlaceholderTranslator Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion


        public event PropertyChangedEventHandler PropertyChanged;

        public void Invalidate()
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        public NormPlaceholderTranslator()
        {
            // Only the name is set here; the static culture field stays de-DE until KulturDesc is
            // assigned.
            _kulturDesc = "en-EN";
        }
    }

    public class NormRepExtension : MarkupExtension
    {
        public NormRepExtension(string text)
        {
            this.Text = text;
        }

        public NormRepExtension()
        { }


        public string Text { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The whole text, braces included, becomes the indexer argument, so the bound value is
            // that text after TranslateAllNormPlaceholder has run.
            var binding = new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath("[" + Text + "]"),

                Source = NormPlaceholderTranslator.Instance
            };

            return binding.ProvideValue(serviceProvider);
        }

    }
}
