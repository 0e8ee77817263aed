/*
 * Serves norm-specific texts from the NormResources table to code and to XAML. One shared instance
 * is the binding source, and its indexer reads the resource for the current norm culture. Setting
 * KulturDesc swaps that culture and raises a change notice, so every binding created by
 * NormLocExtension re-reads its text.
 */
using System;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Data;
using System.Runtime.CompilerServices;
using System.Windows;

using System.ComponentModel;


namespace IsokorbKST.Projekt
{
    public class NormTranslator : INotifyPropertyChanged
    {
        #region private Felder

        private string _kulturDesc;
        /// <summary>
        /// Static, so it is shared by all instances and by the static GetNormTranslation; it starts
        /// as de-DE and changes only through KulturDesc.
        /// </summary>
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
                // An unknown culture name makes the CultureInfo constructor throw here, which
                // leaves the lookup culture unchanged and raises no notice.
                _kultuInfo = new CultureInfo(_kulturDesc);
                Invalidate();
            }
        }
        public string this[string text]
        {
            get { return NormTranslator.GetNormTranslation(text); }
        }

        public static string GetNormTranslation(string key)
        {
            // Returns null when the key has no entry in this culture or in its fallbacks.
            return Properties.NormResources.ResourceManager.GetString(key, _kultuInfo);
        }

        #endregion


        #region Singleton

        static readonly NormTranslator instance = new NormTranslator();

        public static NormTranslator Instance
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
            // A null property name tells WPF that all properties changed, including the indexer,
            // so every bound text is read again.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// Initialisiert den NormTranslator mit der DeutschenKultur
        /// </summary>
        public NormTranslator()
        {
            _kulturDesc = "de-DE";
        }
    }


    public class NormLocExtension : MarkupExtension
    {
        public NormLocExtension(string key)
        {
            this.Key = key;
        }

        public NormLocExtension()
        { }


        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The key becomes an indexer path on the shared instance, so the value comes from the
            // indexer above and updates whenever Invalidate fires. The binding is OneWay because
            // texts are never written back.
            var binding = new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath("[" + Key + "]"),

                Source = NormTranslator.Instance
            };

            // Returns the binding's expression for the target property, so the binding, not a
            // fixed string, supplies the shown value.
            return binding.ProvideValue(serviceProvider);
        }

    }
}
