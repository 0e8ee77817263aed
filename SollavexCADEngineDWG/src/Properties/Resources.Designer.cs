namespace Sollavex.CAD.EngineDWG.Properties
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using JetBrains.Annotations;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class AspRequiredAttributeAttribute : Attribute
    {
        private string attribute;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AspRequiredAttributeAttribute([NotNull] string attribute)
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
            this.Attribute = attribute;
        }

        public string Attribute
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.attribute;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.attribute = value;
            }
        }
    }
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class AspTypePropertyAttribute : Attribute
    {
        private bool createConstructorReferences;

        public bool CreateConstructorReferences
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.createConstructorReferences;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.createConstructorReferences = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AspTypePropertyAttribute(bool createConstructorReferences)
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
            this.CreateConstructorReferences = createConstructorReferences;
        }
    }
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class RazorImportNamespaceAttribute : Attribute
    {
        private string name;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorImportNamespaceAttribute(string name)
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
            this.Name = name;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.name = value;
            }
        }
    }
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class RazorInjectionAttribute : Attribute
    {
        private string type;
        private string fieldName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorInjectionAttribute(string type, string fieldName)
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
            this.Type = type;
            this.FieldName = fieldName;
        }

        public string Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.type;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.type = value;
            }
        }

        public string FieldName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.fieldName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.fieldName = value;
            }
        }
    }
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class RazorHelperCommonAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorHelperCommonAttribute()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }
    }
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class RazorLayoutAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorLayoutAttribute()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }
    }
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class RazorWriteLiteralMethodAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorWriteLiteralMethodAttribute()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }
    }
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class RazorWriteMethodAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorWriteMethodAttribute()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }
    }
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class RazorWriteMethodParameterAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorWriteMethodParameterAttribute()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }
    }
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class NoReorder : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoReorder()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }
    }
    internal class DoxygenNamensbereiche
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DoxygenNamensbereiche()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }
    }
    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Resources()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (object.ReferenceEquals(Resources.resourceMan, null))
                {
                    Resources.resourceMan = new ResourceManager("Sollavex.CAD.EngineDWG.Properties.Resources", typeof(Resources).Assembly);
                }
                return Resources.resourceMan;
            }
        }

        internal static string AC_CreateAndMoveGrips_Ohnegrip1 => ResourceManager.GetString(nameof(AC_CreateAndMoveGrips_Ohnegrip1), Culture);

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Resources.resourceCulture;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                Resources.resourceCulture = value;
            }
        }

        public static byte[] Auswählen128
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((byte[]) Resources.ResourceManager.GetObject(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13382), Resources.Culture));
            }
        }

        public static byte[] Auswählen64
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((byte[]) Resources.ResourceManager.GetObject(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13410), Resources.Culture));
            }
        }

        public static byte[] Fehler
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((byte[]) Resources.ResourceManager.GetObject(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13436), Resources.Culture));
            }
        }

        public static byte[] Fenster
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((byte[]) Resources.ResourceManager.GetObject(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13452), Resources.Culture));
            }
        }

        public static byte[] Stift
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((byte[]) Resources.ResourceManager.GetObject(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13470), Resources.Culture));
            }
        }

        public static byte[] Verschieben
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((byte[]) Resources.ResourceManager.GetObject(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13484), Resources.Culture));
            }
        }

        public static byte[] Zeichnen128
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((byte[]) Resources.ResourceManager.GetObject(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13510), Resources.Culture));
            }
        }

        public static byte[] Zeichnen64
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((byte[]) Resources.ResourceManager.GetObject(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13536), Resources.Culture));
            }
        }

        public static byte[] ZoomFenster
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((byte[]) Resources.ResourceManager.GetObject(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13560), Resources.Culture));
            }
        }
    }
}
