/*
 * A process image bit whose identity (Id, Location, FixedName) is fixed in the constructor, while
 * its display data can be edited. TagName shows the user's name when one is set and DefaultTagName
 * otherwise. Only changes to UserTagName are reported to the process image events.
 */
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;
using SolsaTra.V1.PI.Changes;

namespace SolsaTra.V1.Implementations.PI
{
    /// <summary>A PI bit; it is shown in its byte's InformationBits while <see cref="IsAvailable"/>.</summary>
    public class PIBit : IEditablePIBit
    {
        private readonly IProcessImageEvents _events;
        private string _userTagName;

        public PIBit(IProcessImageEvents events, int id, BitLocation location, string fixedName)
        {
            _events = events;
            Id = id;
            Location = location;
            FixedName = fixedName;
            // New bits start available and editable, so they appear in their byte's
            // InformationBits until a caller switches IsAvailable off.
            IsAvailable = true;
            IsUserTagNameEditable = true;
        }

        public int Id { get; private set; }
        public BitLocation Location { get; private set; }
        public string FixedName { get; private set; }
        public string DefaultTagName { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsUserTagNameEditable { get; set; }
        public IImageAccess Image { get; set; }
        public string Tooltip { get; set; }
        public bool HideInLogic { get; set; }
        public bool HideInRouting { get; set; }

        public string TagName
        {
            // An empty user name counts as unset, so setting "" brings DefaultTagName back.
            get { return string.IsNullOrEmpty(_userTagName) ? DefaultTagName : _userTagName; }
        }

        public string UserTagName
        {
            get { return _userTagName; }
            set
            {
                // Unchanged values raise no notification.
                if (_userTagName == value) return;
                _userTagName = value;
                _events.NotifyPIChange(PIObjectChanged.Create(this));
            }
        }
    }
}
