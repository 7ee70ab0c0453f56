/*
 * Describes one project change: the object that made it, that object's title, a reason text and a
 * change type. All values are fixed at construction. Two changes are equal when all four values
 * match, and the hash uses the same four values.
 */
using System;

namespace SolsaTra.V1_6_1.Station.Configuration
{
    /// <summary>
    /// Describes a change to the project.
    /// </summary>
    public class ProjectChange
    {
        /// <summary>
        /// A change created without a type is recorded as ProjectChangeType.Unknown.
        /// </summary>
        public ProjectChange(object origin, string originTitle, string configChangeReason)
            : this(origin, originTitle, configChangeReason, ProjectChangeType.Unknown)
        {
        }

        public ProjectChange(object origin, string originTitle, string configChangeReason, ProjectChangeType type)
        {
            Origin = origin;
            OriginTitle = originTitle;
            ProjectChangeReason = configChangeReason;
            Type = type;
        }

        /// <summary>
        /// The object that changed the project.
        /// </summary>
        public object Origin { get; private set; }

        /// <summary>
        /// Title of the origin object
        /// </summary>
        public string OriginTitle { get; private set; }

        /// <summary>
        /// Describes the change that was made to the project.
        /// </summary>
        public string ProjectChangeReason { get; private set; }

        /// <summary>
        /// Type of the config change.
        /// </summary>
        public ProjectChangeType Type { get; private set; }

        protected bool Equals(ProjectChange other)
        {
            // Origin is compared with object.Equals, so its own equality decides. The two strings
            // use ordinal comparison, and two nulls count as equal.
            return Equals(Origin, other.Origin) && String.Equals(OriginTitle, other.OriginTitle) && String.Equals(ProjectChangeReason, other.ProjectChangeReason) && Type == other.Type;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a derived change never equals a base
            // ProjectChange.
            if (obj.GetType() != GetType()) return false;
            return Equals((ProjectChange) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null origin, title or reason each add 0, which matches Equals treating two nulls
                // as equal.
                int result = (Origin != null ? Origin.GetHashCode() : 0);
                result = (result*397) ^ (OriginTitle != null ? OriginTitle.GetHashCode() : 0);
                result = (result*397) ^ (ProjectChangeReason != null ? ProjectChangeReason.GetHashCode() : 0);
                // The type joins the hash through its underlying integer value.
                result = (result*397) ^ (int) Type;
                return result;
            }
        }

        public override string ToString()
        {
            // Prints the origin title and the reason only, without the type.
            return string.Format("{0}: {1}", OriginTitle, ProjectChangeReason);
        }
    }
}
