/*
 * A PI byte whose tag name can be edited. Setting a different name stores it and reports the byte
 * as changed through the process image events. Setting the same name reports nothing.
 */
using SolsaTra.V1.PI;
using SolsaTra.V1.PI.Changes;

namespace SolsaTra.V1.Implementations.PI
{
    public class EditablePIByte : PIByte, IEditablePIByte
    {
        private readonly IProcessImageEvents _events;
        private string _tagName;

        public EditablePIByte(IProcessImageEvents events, ByteLocation location, string fixedName)
            : base(location, fixedName)
        {
            _events = events;
        }

        public string TagName
        {
            get { return _tagName; }
            set
            {
                if (_tagName == value) return;
                _tagName = value;
                _events.NotifyPIChange(PIObjectChanged.Create(this));
            }
        }
    }
}
