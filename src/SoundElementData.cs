/*
 * Holds one sound cue's settings, built either from explicit values or by parsing a pipe-separated
 * text record of nine fields.
 */
using System.Globalization;
using UnityEngine;

public class SoundElementData
{
    public bool Mute = false;
    public string Title;
    public string AudioClip;
    public float Volume;
    public float Spacial;
    public Vector3 Position;
    public int KeyFrameTime;

    /// <summary>
    /// Expects Title|AudioClip|Volume|Spacial|x|y|z|KeyFrameTime|Mute;
    /// "Wind|wind01|0.5|1|0|2|-3|120|1" gives Volume 0.5, Position (0, 2, -3), KeyFrameTime 120 and
    /// Mute true. Fewer than nine fields throws IndexOutOfRangeException, a non-numeric field
    /// throws FormatException.
    /// </summary>
    public SoundElementData(string data)
    {
        string[] split = data.Split('|');
        this.Title      = split[0];
        this.AudioClip  = split[1];
        // Decimals are written with a dot, whatever the device's culture.
        this.Volume     = float.Parse(split[2], CultureInfo.InvariantCulture);
        this.Spacial    = float.Parse(split[3], CultureInfo.InvariantCulture);
        this.Position   = new Vector3(float.Parse(split[4], CultureInfo.InvariantCulture), float.Parse(split[5], CultureInfo.InvariantCulture), float.Parse(split[6], CultureInfo.InvariantCulture));
        this.KeyFrameTime = int.Parse(split[7]);
        // Only exactly 1 mutes; 0 or any other integer leaves the sound on.
        this.Mute = int.Parse(split[8]) == 1;
    }
    public SoundElementData(string Title, string AudioClip, float Volume, float Spacial, Vector3 Position, int KeyFrameTime, bool Mute)
    {
        this.Title      = Title;
        this.AudioClip  = AudioClip;
        this.Volume     = Volume;
        this.Spacial    = Spacial;
        this.Position   = Position;
        this.KeyFrameTime = KeyFrameTime;
        this.Mute = Mute;
    }
}
