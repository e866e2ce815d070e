/*
 * Holds one record read by SaveEtLoad.Load, with fields in the same order as the file. ToString
 * joins the number and the image name, so situation 12 with image cave gives 12-cave.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Situation
{
    public int noSituation;
    public string imageName;
    public int x;
    public int y;
    public int b;
    public int a;
    public string musicCueName;
    public string soundCueName;
    public int frameLength;
    public string animationSequence;
    public bool loopAnimation;
    /// <summary>
    /// Copies each argument into its field, with no checks.
    /// </summary>
    public Situation(int pNoSituation, string pImageName,int pX, int pY, int pB, int pA, string pMusicCueName,
        string pSoundCueName, int pFrameLength, string pAnimationSequence, bool pLoopAnimation)
    {
        this.noSituation = pNoSituation;
        this.imageName = pImageName;
        this.x = pX;
        this.y = pY;
        this.b = pB;
        this.a = pA;
        this.musicCueName = pMusicCueName;
        this.soundCueName = pSoundCueName;
        this.frameLength = pFrameLength;
        this.animationSequence = pAnimationSequence;
        this.loopAnimation = pLoopAnimation;
    }
    public override string ToString()
    {
        return noSituation + "-" + imageName;
    }
}
