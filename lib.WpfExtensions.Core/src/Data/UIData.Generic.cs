/*
 * Typed view over UIData: Value and DefaultValue convert the stored object to T with Cast on each
 * read, while writes go to the untyped base members, so callbacks and notifications still apply.
 */
namespace lib.WpfExtensions.Core.Data
{
    public class UIData<T> : UIData, IUIData<T>
    {
        [System.Reflection.Obfuscation(Exclude = true)]
        public new T Value
        {
            get { return Cast<T>(base.Value); }
            set { base.Value = value; }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        public new T DefaultValue
        {
            get { return Cast<T>(base.DefaultValue); }
            set { base.DefaultValue = value; }
        }

        public void SetValueDirectly(T value)
        {
            base.SetValueDirectly(value);
        }
    }
}
