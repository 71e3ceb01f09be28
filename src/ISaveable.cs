/*
 * Declares loading and saving named objects on disk, with a save directory, file extension and
 * name.
 */
using UnityEngine;

public interface ISaveable
{
	ISaveable LoadFileFromDisk(string name);

	void SaveFileToDisk(string name, ISaveable objectToSave);

	string DirectoryToSaveFile
	{
		get;
	}
	string FileExtension
	{
		get;
	}
	string Name
	{
		get;
	}
}
