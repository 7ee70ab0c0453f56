using System;
using System.Collections.Generic;

using SolsaTra.V1.Element;

namespace SolsaTra.V1.Station.Element
{
    /// <summary>
    /// Element provider that delivers templates for elements
    /// </summary>
    public interface IElementProvider
    {
        /// <summary>
        /// Returns a element template specified by the type id.
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        /// <remarks>
        /// This will return a master element template, which can be replaced for example
        /// after edit action is finished.
        /// Use CloneElement to get a real element instance used in online logic.
        /// </remarks>
        IElement GetElementTemplate(int typeId);

        /// <summary>
        /// Returns all existing element templates for all categories
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This will return a master element template, which can be replaced for example
        /// after edit action is finished.
        /// Use CloneElement to get a real element instance used in online logic.
        /// </remarks>
        IEnumerable<IElement> GetElementTemplates();

        /// <summary>
        /// Gets the element templates for selector.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This will return a master element template, which can be replaced for example
        /// after edit action is finished.
        /// Use CloneElement to get a real element instance used in online logic.
        /// </remarks>
        IEnumerable<IElement> GetElementTemplatesForSelector();

        /// <summary>
        /// This will be raised after the element templates has be loaded or reloaded
        /// </summary>
        event EventHandler Reloaded;
    }
}
