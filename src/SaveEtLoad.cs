/*
 * Reads the situation table from a binary file under the content root. It skips one leading int,
 * then reads fixed-layout records until a read fails, and returns every record read so far. A file
 * that cannot be opened yields an empty list.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

public class SaveEtLoad
{
    private const string FILENAME = "\\Data\\AVALIS.EDI";

    public static List<Situation> Load()
    {
        List<Situation> ret = new List<Situation>();
        try {
        BinaryReader br = new BinaryReader(TitleContainer.OpenStream(AvDu.Inst.Content.RootDirectory + FILENAME));
        // Fixed table lenght
        br.ReadInt32();

        try
        {
            // The loop ends only when a read throws, normally at the end of the stream; a record
            // cut short is dropped because Add runs only after all of its fields are read.
            while(true)
            {

                int noSituation;
                string imageName;
                int x;
                int y;
                int b;
                int a;
                string musicCueName = "";
                string soundCueName = "";
                int frameLength;
                string animationSequence;
                bool loopAnimation;

                // The fields must be read in exactly this order: an int, a length-prefixed string,
                // four ints, two strings, an int, a string and a bool.
                noSituation = br.ReadInt32();
                imageName = br.ReadString();
                x = br.ReadInt32();
                y = br.ReadInt32();
                b = br.ReadInt32();
                a = br.ReadInt32();

                musicCueName = br.ReadString();
                soundCueName = br.ReadString();
                frameLength = br.ReadInt32();
                animationSequence = br.ReadString();
                loopAnimation = br.ReadBoolean();
                ret.Add(new Situation(noSituation, imageName, x, y, b, a, musicCueName, soundCueName, frameLength, animationSequence, loopAnimation));
            }
        }
        catch
        {
        }
        br.Close();
        }
        catch
        {
            // No file. 
        }
        // The list is empty if the file could not be opened.
        return ret;
    }
}
