/*
 * Decodes a packed binary parameter block into an m/z calibrator, or a NoMzCalibration when the
 * block's flag turns calibration off.
 */
using System.IO;

namespace BrukerFolderReaderService
{
	public static class MzCalibratorControl
	{
		public static IMzCalibrator Create ( byte[] parameters )
		{
			var ms = new MemoryStream ( parameters );
			var bs = new BinaryReader ( ms );

			// Layout is int32, bool, four doubles, two int32s (4+1+32+8 = 45 bytes); a shorter
			// buffer makes BinaryReader throw EndOfStreamException.
			var _version = bs.ReadInt32 ();
			var _shouldCalibMz = bs.ReadBoolean ();
			var _intensityCutoff = bs.ReadDouble ();
			var _mzWindow = bs.ReadDouble ();
			var _calibMz1 = bs.ReadDouble ();
			var _calibMz2 = bs.ReadDouble ();
			var _calibCharge1 = bs.ReadInt32 ();
			var _calibCharge2 = bs.ReadInt32 ();

			// Every field is read before this check, so all 45 bytes are needed even when
			// calibration is off.
			if ( ! _shouldCalibMz )
				return new NoMzCalibration ();

			return new MzCalibrator ()
			{
				IntensityCutoff = _intensityCutoff,
				MzWindow = _mzWindow,
				CalibrationMz1 = _calibMz1,
				CalibrationMz2 = _calibMz2,
				CalibrationCharge1 = _calibCharge1,
				CalibrationCharge2 = _calibCharge2
			};
		}
	}
}
