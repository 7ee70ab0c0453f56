using System;
using System.ComponentModel;
using System.Drawing;
using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Element
{
    public interface ICategoryUIInfo : ICloneable, INotifyPropertyChanged
    {
        Localizable<string> Title { get; set; }
        Image Image { get; set; }
    }

    /// <summary>
    /// Must be used for objects that are categorized and have addition categorized sub-categorys
    /// </summary>
    public interface ICategorizedObject 
    {
        #region Properties

        /// <summary>
        /// MainCategory and SubCategory are independently settable; nothing here ties a subcategory
        /// to its main category.
        /// </summary>
        ICategoryUIInfo MainCategory { get; set; }

        ICategoryUIInfo SubCategory { get; set; }

        #endregion
    }
}
