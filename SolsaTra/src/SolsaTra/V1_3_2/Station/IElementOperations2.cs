#region using

using SolsaTra.V1.Element;
using SolsaTra.V1.Station.Element;

#endregion

namespace SolsaTra.V1_3_2.Station
{

    public interface IElementOperations2 : IElementOperations
    {
        #region Tag Name

        /// <summary>
        /// Changes the user tag name of an element.
        /// </summary>
        /// <param name="element">The element to change the tag name of.</param>
        /// <param name="newUserTagName">The new tag name.</param>
        void ChangeUserTagName(IElement element, string newUserTagName);

        /// <summary>
        /// Changes the user tag name of a sub element.
        /// </summary>
        /// <param name="subElement">The sub element to change the tag name of.</param>
        /// <param name="newUserTagName">The new tag name.</param>
        void ChangeUserTagName(ISubElement subElement, string newUserTagName);

        #endregion
    }
}
