/*
 * Moves each listed file that exists under the temporary cache path to where FileIO puts files
 * given an empty custom path: it reads the bytes, writes them there, then deletes the cached copy.
 */
using LANTAVAN.Utilities;
using UnityEngine;

public class FileValidater
{
	private static readonly string _tempPath = Application.temporaryCachePath;
	private static readonly string[] _secureFilesToValidate = new[] { "LocalUser", "TimerNextTime", "visitingCeleb", "LastCelebrityNotification", "polaroidTracker","AnalyticStorage"};

	public static void ValidateAll()
	{
		Debug.Log(_tempPath);
		for( var i = 0; i < _secureFilesToValidate.Length; ++i )
		{
			if( FileIO.FileExists( _secureFilesToValidate[ i ], _tempPath ) )
			{
				Debug.LogWarning( string.Format( "Moving {0} to persistentData", _secureFilesToValidate[ i ] ) );
				var filedata = FileIO.ReadFromDisk<byte[]>( _secureFilesToValidate[ i ], _tempPath );
				FileIO.WriteToDisk( filedata, _secureFilesToValidate[ i ], "" );
				// Deletion comes after the write, so the cached file stays if reading or writing
				// throws.
				FileIO.DeleteFile( _secureFilesToValidate[ i ], _tempPath );
			}
		}
	}
}
