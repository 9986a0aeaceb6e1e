// Stand-in for the MediaPlayerCtrl video player plug-in: nothing is decoded or drawn; Load reads the
// length and frame size from the MP4 file's header, and the play position runs with frame time.
using System;
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    public event Action OnEnd;

    private MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    private float position;                   // ms
    private int duration, width, height;      // ms, pixels
    private long timescale, units;            // from mvhd while parsing
    private int trakWidth, trakHeight;
    private string handler;

    /// <summary>
    /// "file://..." is a file on disk, any other name a file in streamingAssetsPath.
    /// </summary>
    public void Load(string strFileName)
    {
        string path = strFileName.StartsWith("file://") ? strFileName.Substring(7)
            : Path.Combine(Application.streamingAssetsPath, strFileName);
        position = 0;
        duration = width = height = 0;
        timescale = units = 0;
        try
        {
            using (FileStream fs = File.OpenRead(path))
                Walk(fs, 0, fs.Length);
            if (timescale <= 0)
                throw new InvalidDataException("no movie header");
            // The movie length in milliseconds comes from the mvhd values: a timescale of 600 with
            // 6000 units gives 6000 * 1000 / 600 = 10000.
            duration = (int)(units * 1000 / timescale);
            state = MEDIAPLAYER_STATE.READY;
            Debug.Log("MediaPlayerCtrl Load " + path + " " + duration + "ms " + width + "x" + height);
        }
        catch (Exception e)
        {
            duration = width = height = 0;
            state = MEDIAPLAYER_STATE.ERROR;
            Debug.LogError("MediaPlayerCtrl Load " + path + " failed: " + e.Message);
        }
    }

    // Reads the boxes in [pos, end): moov, trak and mdia are entered; mvhd gives the length, and the
    // tkhd of the track whose hdlr is "vide" gives the frame size (16.16 fixed point).
    private void Walk(Stream s, long pos, long end)
    {
        while (pos + 8 <= end)
        {
            s.Position = pos;
            long size = (long)Read(s, 4);
            string type = Type(s);
            long head = 8;
            // In the ISO base media format a size of 1 means a 64-bit size follows the type, and a
            // size of 0 means the box runs to the end of its parent.
            if (size == 1) { size = (long)Read(s, 8); head = 16; }
            else if (size == 0) size = end - pos;
            if (size < head || pos + size > end)
                throw new InvalidDataException("not an MP4 box at byte " + pos);
            long body = pos + head;
            int version;
            switch (type)
            {
                case "moov":
                case "mdia":
                    Walk(s, body, pos + size);
                    break;
                case "trak":
                    trakWidth = trakHeight = 0;
                    handler = null;
                    Walk(s, body, pos + size);
                    if (handler == "vide") { width = trakWidth; height = trakHeight; }
                    break;
                case "mvhd":
                    version = s.ReadByte();
                    // This skips the version, the flags and the creation and modification times,
                    // which are 8 bytes each in version 1 and 4 in version 0.
                    s.Position = body + (version == 1 ? 20 : 12);
                    timescale = (long)Read(s, 4);
                    units = (long)Read(s, version == 1 ? 8 : 4);
                    break;
                case "tkhd":
                    version = s.ReadByte();
                    s.Position = body + (version == 1 ? 88 : 76);
                    trakWidth = (int)(Read(s, 4) >> 16);
                    trakHeight = (int)(Read(s, 4) >> 16);
                    break;
                case "hdlr":
                    s.Position = body + 8;
                    handler = Type(s);
                    break;
            }
            pos += size;
        }
    }

    private static ulong Read(Stream s, int bytes)
    {
        ulong v = 0;
        for (int i = 0; i < bytes; i++)
        {
            int b = s.ReadByte();
            if (b < 0) throw new EndOfStreamException();
            v = (v << 8) | (uint)b;
        }
        return v;
    }

    private static string Type(Stream s)
    {
        char[] c = new char[4];
        for (int i = 0; i < 4; i++) c[i] = (char)Read(s, 1);
        return new string(c);
    }

    public void Play()
    {
        if (state == MEDIAPLAYER_STATE.NOT_READY || state == MEDIAPLAYER_STATE.ERROR)
            return;
        if (position >= duration)
            position = 0;
        state = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING)
            state = MEDIAPLAYER_STATE.PAUSED;
    }

    public void SeekTo(int iSeek)
    {
        position = Mathf.Clamp(iSeek, 0, duration);
    }

    void Update()
    {
        if (state != MEDIAPLAYER_STATE.PLAYING)
            return;
        position += Time.unscaledDeltaTime * 1000f;
        if (position >= duration)
        {
            position = duration;
            state = MEDIAPLAYER_STATE.END;
            if (OnEnd != null) OnEnd();
        }
    }

    public MEDIAPLAYER_STATE GetCurrentState() { return state; }
    public int GetSeekPosition() { return (int)position; }
    public int GetVideoWidth() { return width; }
    public int GetVideoHeight() { return height; }
}
