/*
 * Holds two unlock flags and stores them in SavedData.sd in AvDu.Inst.StorageContainer as two
 * consecutive booleans. Load reads them in the order Save writes them. Both methods swallow every
 * exception, so a missing file leaves the flags as they were and a failed save is silent.
 */
using System.IO;

public class SavedData
{
    public SavedData()
    {
    }

    public bool unlockedContinue=false;
    public bool unlockedEndOfGame = false;

    public void Load()
    {
        try
        {
            // FileMode.Open throws when the file is absent; the outer catch absorbs that.
            BinaryReader reader = new BinaryReader(AvDu.Inst.StorageContainer.OpenFile("SavedData.sd", FileMode.Open));
            try
            {
                unlockedContinue = reader.ReadBoolean();
                unlockedEndOfGame = reader.ReadBoolean();
            }
            finally
            {
                // The reader is closed even if a read fails partway.
                reader.Close();
            }
        }
        catch
        {

        }
    }

    public void Save()
    {
        try
        {
            // FileMode.Create replaces any earlier file, so each save writes the file from
            // scratch.
            BinaryWriter writer = new BinaryWriter(AvDu.Inst.StorageContainer.OpenFile("SavedData.sd", FileMode.Create));
            try
            {
                writer.Write(unlockedContinue);
                writer.Write(unlockedEndOfGame);
                writer.Flush();
            }
            finally
            {
                writer.Close();
            }
        }
        catch
        {

        }
    }
}
