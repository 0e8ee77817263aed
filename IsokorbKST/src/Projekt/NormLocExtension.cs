/*
 * Does for the general language resources what NormTranslator does for norm texts. A shared
 * LangTranslator is the binding source, and its indexer reads Properties.Resources.
 * LangLocExtension turns a XAML key into a one-way binding to that indexer.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Data;


namespace IsokorbKST.Projekt
{
    public class LangTranslator : INotifyPropertyChanged
    {
        #region Singleton

        static readonly LangTranslator instance = new LangTranslator();

        public static LangTranslator Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion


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
                // Raises the refresh for all bindings; the indexer re-reads the texts in the
                // culture held in _kultuInfo.
                Invalidate();
            }
        }
        public string this[string text]
        {
            // ResourceManager resolves the key with the culture chosen through KulturDesc;
            // a missing key yields null.
            get { return Properties.Resources.ResourceManager.GetString(text, _kultuInfo); }
        }

        public static string GetNormTranslation(string key)
        {
            // Reads Properties.Resources, the language table, not NormResources, and uses the
            // thread's UI culture.
            return Properties.Resources.ResourceManager.GetString(key);
        }

        #endregion


        public event PropertyChangedEventHandler PropertyChanged;

        public void Invalidate()
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// Initialisiert den LangTranslator mit der DeutschenKultur
        /// </summary>
        public LangTranslator()
        {
            _kulturDesc = "de-DE";
        }
    }

    public class LangLocExtension : MarkupExtension
    {
        public LangLocExtension(string key)
        {
            this.Key = key;
        }

        public LangLocExtension()
        { }


        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Binds to the indexer of the shared LangTranslator, so a PropertyChanged with a null
            // name from Invalidate updates every text bound this way.
            var binding = new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath("[" + Key + "]"),

                Source = LangTranslator.Instance
            };

            return binding.ProvideValue(serviceProvider);
        }

    }
}
