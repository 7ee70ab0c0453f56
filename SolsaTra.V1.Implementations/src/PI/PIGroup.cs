/*
 * Groups a module's PI bytes for the process image. Its tag name is not stored here; it is read
 * from and written to the container module's tag name, and each change is reported through the
 * process image events. Bytes can be filtered by source type and mapped to the PILocation they are
 * shown under.
 */
using System.Collections.Generic;
using System.Linq;
using SolsaTra.V1.Misc;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.PI;
using SolsaTra.V1.PI.Changes;

namespace SolsaTra.V1.Implementations.PI
{
    /// <summary>The PI bytes of a module; its tag name is the module's user tag name.</summary>
    public class PIGroup : IPIGroupWithLocations
    {
        private readonly IProcessImageEvents _events;
        private IImageAccess _image;

        public PIGroup(IProcessImageEvents events, IModule container)
        {
            _events = events;
            Container = container;
            Bytes = new List<PIByte>();
        }

        public IModule Container { get; private set; }
        public List<PIByte> Bytes { get; private set; }
        public int SortIndex { get; set; }
        public string Title { get; set; }
        public string Tooltip { get; set; }
        public bool CanEditTagName { get; set; }

        IEnumerable<IProcessImageByte> IProcessImageGroup.Bytes
        {
            // The interface view returns a copy, so interface callers can't change the list.
            get { return Bytes.ToArray(); }
        }

        public IImageAccess Image
        {
            // Never returns null: with no image set, it falls back to the shared NoImage instance.
            get { return _image ?? NoImage.Instance; }
            set { _image = value; }
        }

        public string TagName
        {
            get { return Container.TagName.UserTagName; }
            set
            {
                // Writing an equal name neither touches the module nor reports a change.
                if (Container.TagName.UserTagName == value) return;
                Container.TagName.UserTagName = value;
                _events.NotifyPIChange(PIObjectChanged.Create(this));
            }
        }

        public IEnumerable<IProcessImageByte> GetBytes(SourceType sourceType)
        {
            // Returns an array copy of the bytes whose location matches the source type.
            return Bytes.Where(b => b.Location.SourceType == sourceType).ToArray();
        }

        public IPILocation GetLocation(IProcessImageByte piByte)
        {
            // Bytes of other IProcessImageByte types carry no location here and give null, as do
            // bytes whose PILocation is unset.
            PIByte b = piByte as PIByte;
            return b == null ? null : b.PILocation;
        }
    }
}
