/// <summary>
/// The bullet-cam of the automatic weapons: the same flight as BulletwithCam.
/// </summary>
public class BulletSecundariawithCam : BulletwithCam {
}
