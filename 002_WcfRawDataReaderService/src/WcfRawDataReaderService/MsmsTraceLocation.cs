using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// Holds the location of a single MSMS data acquisition event in one acquisition.
    /// </summary>
    [Serializable]
    internal struct MsmsTraceLocation : IEquatable<MsmsTraceLocation>, ISerializable
    {
        /// <summary>
        /// Equality and hashing use only this field and retentionTime, so two locations that differ
        /// only in scanNumber compare equal.
        /// </summary>
        private readonly double precursorMz;
        private readonly TimeSpan retentionTime;

        // this is -1 if data is not available
        private readonly int scanNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="MsmsTraceLocation"/> class.
        /// </summary>
        /// <param name="precursorMz">The precursor mz.</param>
        /// <param name="retentionTime">The retention time.</param>
        /// <param name="scanNumber">The scan number.</param>
        public MsmsTraceLocation(double precursorMz, TimeSpan retentionTime, int scanNumber)
        {
            this.precursorMz = precursorMz;
            this.retentionTime = retentionTime;
            this.scanNumber = scanNumber;
        }

        /// <summary>
        /// Reads an instance of this structure from a serialization stream.
        /// </summary>
        /// <param name="info">The serialization info from the stream.</param>
        /// <param name="context">The context of the serialization stream.</param>
        private MsmsTraceLocation(SerializationInfo info, StreamingContext context)
        {
            // A stream with no "version" entry is read as version 1, which has no scan number.
            var fileVersion = ReadFileVersion(info);
            this.precursorMz = info.GetDouble("precursorMz");
            this.retentionTime = (TimeSpan)info.GetValue("retentionTime", typeof(TimeSpan));

            // Only version 2 and later carry "scanNumber"; older data gets -1, the not-available
            // marker.
            if (fileVersion > 1)
            {
                this.scanNumber = info.GetInt32("scanNumber");
            }
            else
            {
                this.scanNumber = -1;
            }
        }

        /// <summary>
        /// SerializationInfo throws SerializationException for a missing name, so a missing version
        /// is read as 1 and the read goes on.
        /// </summary>
        private static int ReadFileVersion(SerializationInfo info)
        {
            try
            {
                return info.GetInt32("version");
            }
            catch (SerializationException)
            {
                return 1;
            }
        }

        /// <summary>
        /// Always throws an InvalidOperationException, because this class doesn't support serialization.
        /// </summary>
        /// <param name="info">The serialization info from the stream.</param>
        /// <param name="context">The context of the serialization stream.</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Instances can be read from a serialization stream but never written through it;
            // WriteTo is the write route.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// True if the current object is equal to the <paramref name="other"/> parameter;
        /// otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(MsmsTraceLocation other)
        {
            // The location comparer ignores ScanNumber, so the same precursor m/z and retention
            // time at two scan numbers are equal.
            return CompareByLocation.Equals(this, other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance;
        ///   otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only a boxed MsmsTraceLocation can match; null or any other type is unequal.
            if (obj == null || !(obj is MsmsTraceLocation))
            {
                return false;
            }

            var other = (MsmsTraceLocation)obj;
            return CompareByLocation.Equals(this, other);
        }

        /// <summary>
        /// Compare instances by hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // This must agree with CompareByLocation, so it also ignores ScanNumber; changing one
            // without the other breaks dictionary and set lookups.
            return CompareByLocation.GetHashCode(this);
        }

        /// <summary>
        /// Overrides the default equality operator (==) to compare the value of this structure with another structure.
        /// </summary>
        /// <param name="one">An object to compare to the current structure instance</param>
        /// <param name="two">An object to compare to the current structure instance</param>
        /// <returns>True if this instance has the same value as the value parameter; otherwise, false.</returns>
        public static bool operator ==(MsmsTraceLocation one, MsmsTraceLocation two)
        {
            return one.Equals(two);
        }

        /// <summary>
        /// Overrides the default inequality operator (!=) to compare a fclvalue with the current instance of this structure.
        /// </summary>
        /// <param name="one">An object to compare to the current structure instance</param>
        /// <param name="two">An object to compare to the current structure instance</param>
        /// <returns>False if this instance has the same value as the value parameter; otherwise, true.</returns>
        public static bool operator !=(MsmsTraceLocation one, MsmsTraceLocation two)
        {
            return !one.Equals(two);
        }

        /// <summary>
        /// Gets the scan number.
        /// </summary>
        /// <value>
        /// The scan number.
        /// </value>
        public int ScanNumber
        {
            get { return this.scanNumber; }
        }

        /// <summary>
        /// Gets the retention time.
        /// </summary>
        /// <value>
        /// The retention time.
        /// </value>
        public TimeSpan RetentionTime
        {
            get { return this.retentionTime; }
        }

        /// <summary>
        /// Gets the pecursor M/Z.
        /// </summary>
        /// <value>
        /// The pecursor M/Z.
        /// </value>
        public double PrecursorMz
        {
            get { return this.precursorMz; }
        }

        /// <summary>
        /// One shared stateless comparer instance serves all callers.
        /// </summary>
        private static readonly IEqualityComparer<MsmsTraceLocation> equalsByLocation = new EqualsByLocationComparer();

        private class EqualsByLocationComparer : IEqualityComparer<MsmsTraceLocation>
        {
            /// <summary>
            /// Returns whether the two objects are equal
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public bool Equals(MsmsTraceLocation x, MsmsTraceLocation y)
            {
                // This is an exact double and tick comparison with no tolerance, so m/z values
                // that differ in the last bit are different locations.
                return x.PrecursorMz == y.PrecursorMz && x.RetentionTime == y.RetentionTime;
            }

            /// <summary>
            /// Gets the hash code
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public int GetHashCode(MsmsTraceLocation obj)
            {
                // Both parts come from the compared fields, so equal locations always hash equal.
                return obj.PrecursorMz.GetHashCode() ^ obj.RetentionTime.GetHashCode();
            }
        }

        /// <summary>
        /// Gets a comparer which only compares properties related to the logical location within
        /// the collection as a whole. A Scan may be acquired multiple times. Referring to it by its location
        /// is robust to a partial collection.
        /// </summary>
        /// <value>
        /// The compare by location.
        /// </value>
        public static IEqualityComparer<MsmsTraceLocation> CompareByLocation
        {
            get { return equalsByLocation; }
        }

        /// <summary>
        /// Writes the contetnts to a binary writer.
        /// </summary>
        /// <param name="writer">The where the content should be written.</param>
        public void WriteTo(BinaryWriter writer)
        {
            // The record is a version int, the m/z double and the retention ticks as a long, then
            // the scan number, 24 bytes in all. ReadFrom must read the same fields in the same
            // order.
            writer.Write(1);
            writer.Write(this.PrecursorMz);
            writer.Write(this.RetentionTime.Ticks);
            writer.Write(this.ScanNumber);
        }

        /// <summary>
        /// Allocates and intializes an object from a binary writer.
        /// </summary>
        /// <param name="reader">The BinaryReader from which to read the content</param>
        /// <returns>A new instance which has the same contents at the original.</returns>
        public static MsmsTraceLocation ReadFrom(BinaryReader reader)
        {
            // The version is read only to stay aligned with the stream; its value is not checked.
            reader.ReadInt32(); //version, only one for this
            var precursorMz = reader.ReadDouble();
            // Retention time is stored as 100 ns ticks, so it round-trips exactly.
            var time = new TimeSpan(reader.ReadInt64());
            var scanNumber = reader.ReadInt32();
            return new MsmsTraceLocation(precursorMz, time, scanNumber);
        }
    }
}
