namespace BansheeGz.BGDatabase.Editor
{
    public abstract partial class BGFieldManagerUnityAssetA<T>
    {
        /// <summary>Add handler of the asset array fields: the same asset loader settings as a single asset field</summary>
        internal class AddNodeHandler : AddHandlerAsset
        {
        }

        /// <summary>Asset add handler with its steps under the names the managers override: settings reset, check before adding, field set-up</summary>
        internal class AddHandlerP : AddHandlerAsset
        {
            protected sealed override void InitLoader()
            {
                base.InitLoader();
                DefaultSettings();
            }

            /// <summary>Resets the handler's own settings (after each added field)</summary>
            protected virtual void DefaultSettings()
            {
            }

            protected sealed override void CustomLogic()
            {
                PreAdd();
            }

            /// <summary>Checks the settings before the field is created (throw to cancel)</summary>
            protected virtual void PreAdd()
            {
            }

            protected sealed override void ModifyField(BGAssetLoaderA.WithLoaderI field)
            {
                PostCreate(field);
            }

            /// <summary>Applies the handler's settings to the created field</summary>
            protected virtual void PostCreate(BGAssetLoaderA.WithLoaderI field)
            {
            }
        }

        /// <summary>AddHandlerP under the obfuscated step names: A() resets, a() checks, A(field) sets up the field</summary>
        internal class abp : AddHandlerP
        {
            protected sealed override void DefaultSettings()
            {
                A();
            }

            protected virtual void A()
            {
            }

            protected sealed override void PreAdd()
            {
                a();
            }

            protected virtual void a()
            {
            }

            protected sealed override void PostCreate(BGAssetLoaderA.WithLoaderI field)
            {
                A(field);
            }

            protected virtual void A(BGAssetLoaderA.WithLoaderI field)
            {
            }
        }
    }
}
