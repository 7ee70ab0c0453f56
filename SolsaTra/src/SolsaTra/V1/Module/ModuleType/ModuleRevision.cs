/*
 * Models a module revision as an integer number, optionally paired with the minimum firmware
 * version it needs, and gives it value semantics. Equality, hashing, ordering and the operators
 * look only at the revision number, so two revisions with the same number but different minimum
 * firmware count as equal. The value -1 marks an undefined revision. The relational operators,
 * against another revision or an int, return false whenever a revision operand is null.
 */
using System;
using SolsaTra.V1.Module.Versions;

namespace SolsaTra.V1.Module.ModuleType
{
    /// <summary>
    /// Objects of this type are defined as constants in the SolsaTra.V1.Module.ModuleType.ModulesTypes class.
    /// </summary>
    public sealed class ModuleRevision : ICloneable, IComparable<ModuleRevision>
    {
        //the value for not defined revision constant value
        internal const int UndefinedRevisionNumber = -1;

        readonly int _revisionNumber = UndefinedRevisionNumber;
        private readonly FirmwareVersion _minFirmwareVersion;

        public ModuleRevision()
        {
            _revisionNumber = UndefinedRevisionNumber;
            _minFirmwareVersion = null;
        }

        public ModuleRevision(int revisionNumber)
        {
            _revisionNumber = revisionNumber;
            _minFirmwareVersion = null;
        }

        public ModuleRevision(int revisionNumber, FirmwareVersion minFirmwareVersion)
        {
            _revisionNumber = revisionNumber;
            _minFirmwareVersion = minFirmwareVersion;
        }

        public int RevisionNumber
        {
            get { return _revisionNumber; }
        }

        /// <summary>
        /// Returns true, if the revision is undefined
        /// </summary>
        public bool IsUndefined
        {
            get { return _revisionNumber == UndefinedRevisionNumber; }
        }

        /// <summary>
        /// Returns a revision, where IsUndefined yields true.
        /// </summary>
        public static ModuleRevision Undefined
        {
            // A new instance is built on each read, so callers cannot rely on reference identity;
            // compare with == or IsUndefined instead.
            get { return new ModuleRevision(UndefinedRevisionNumber); }
        }

        public FirmwareVersion MinFirmwareVersion
        {
            get { return _minFirmwareVersion; }
        }

        /// <summary>
        /// Example: an undefined revision prints "-"; revision 3 with minimum firmware 'V' version
        /// 2 prints "V 2.xx" via ToRevisionString; revision 3 without firmware prints "Revision 3".
        /// </summary>
        public override string ToString()
        {
            if (IsUndefined)
                return "-";
            else if (MinFirmwareVersion != null)
                return MinFirmwareVersion.ToRevisionString();
            else
                return string.Format("Revision {0}", RevisionNumber);
        }

        public override bool Equals(object obj)
        {
            //reference null
            if (object.ReferenceEquals(obj, null) == true)
                return false;

            //reference the same
            if (object.ReferenceEquals(obj, this) == true)
                return true;

            //wrong type
            ModuleRevision typedObj = obj as ModuleRevision;
            if (System.Object.ReferenceEquals(typedObj, null) == true)
                return false;

            // Only RevisionNumber decides equality; MinFirmwareVersion is ignored, matching
            // GetHashCode.
            return RevisionNumber == typedObj.RevisionNumber;
        }

        /// <summary>
        ///This operator function overloads the equal sign operator 
        /// for the class Revisions
        /// </summary>
        /// <param name="obj1">first object to compare</param>
        /// <param name="obj2">second object to compare</param>
        /// <returns>true if uses objects are matches otherwise false</returns>
        public static bool operator ==(ModuleRevision obj1, ModuleRevision obj2)
        {
            //both reference the same
            if (System.Object.ReferenceEquals(obj1, obj2) == true)
                return true;

            //one reference null
            if (System.Object.ReferenceEquals(obj1, null) == true)
                return false;

            //determine equality
            return obj1.Equals(obj2);
        }

        /// <summary>
        /// Compares against a bare revision number, and a null revision equals no int. Here obj1 ==
        /// null resolves to the ModuleRevision overload, since null cannot convert to int.
        /// </summary>
        public static bool operator ==(ModuleRevision obj1, int obj2)
        {
            if (obj1 == null)
                return false;
            return obj1.RevisionNumber == obj2;
        }

        public static bool operator !=(ModuleRevision obj1, int obj2)
        {
            return !(obj1 == obj2);
        }

        public static bool operator !=(ModuleRevision obj1, ModuleRevision obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Null on either side yields false, so for null operands neither &lt; nor &gt; holds.
        /// </summary>
        public static bool operator <(ModuleRevision obj1, ModuleRevision obj2)
        {
            if (obj1 == null || obj2 == null)
                return false;
            return obj1.RevisionNumber < obj2.RevisionNumber;
        }

        public static bool operator <(ModuleRevision obj1, int obj2)
        {
            if (obj1 == null)
                return false;
            return obj1.RevisionNumber < obj2;
        }

        public static bool operator <=(ModuleRevision obj1, int obj2)
        {
            if (obj1 == null)
                return false;
            // Written as not-greater-than: revision 4 <= 4 gives !(4 > 4), which is true.
            return !(obj1.RevisionNumber > obj2);
        }

        public static bool operator >(ModuleRevision obj1, ModuleRevision obj2)
        {
            if (obj1 == null || obj2 == null)
                return false;
            return obj1.RevisionNumber > obj2.RevisionNumber;
        }

        public static bool operator >(ModuleRevision obj1, int obj2)
        {
            if (obj1 == null)
                return false;
            return obj1.RevisionNumber > obj2;
        }


        public static bool operator >=(ModuleRevision obj1, int obj2)
        {
            if (obj1 == null)
                return false;
            return !(obj1.RevisionNumber < obj2);
        }


        public override int GetHashCode()
        {
            return RevisionNumber.GetHashCode();
        }

        #region Members inherit from ICloneable

        /// <summary>
        /// Shallow copy: the clone shares the same FirmwareVersion instance, whose properties are
        /// settable.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        #region Members inherit from IComparable

        /// <summary>
        /// Orders by revision number only, like the operators.
        /// </summary>
        public int CompareTo(ModuleRevision obj)
        {
            if (obj != null)
                return RevisionNumber.CompareTo(obj.RevisionNumber);
            return 0;
        }
        #endregion
    }
}
