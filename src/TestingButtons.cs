/*
 * Draws an immediate-mode debug overlay for playing a song and authoring lyric events. OnGUI runs
 * several times a frame and rebuilds every control on each call. The edit-mode toggle reveals
 * play/pause, seeking, lyric entry and export, while the start-position field, the icon test and
 * the Play/Restart button always show. The start-position text feeds both new lyric times and
 * playback starts. Saves and restarts go through objects found by name: "MusicPlayer",
 * "EventHandler" and "Current Song Data".
 */
using UnityEngine;
using System;

public class TestingButtons : MonoBehaviour
{
    AudioSource MusicPlayer;
    float curSongTime;
    string objType;
    bool editMode;
    string startPos = "0.0";
    /// <summary>
    /// Holds the frame of the last Space toggle. Its starting value of -1 matches no frame, so the
    /// first press always acts.
    /// </summary>
    int playPauseFrame = -1;

    string currControlButtonText = "Swap To\nTouch";
    string startStopText = "Play";
    string newLyric = string.Empty;

    public Rect lyricRect = new Rect ();
    public Rect addRect = new Rect ();

    void Start ()
    {
        // A "MusicPlayer" object with an AudioSource must exist in the scene at Start.
        MusicPlayer = GameObject.Find ( "MusicPlayer" ).GetComponent<AudioSource> ();
    }

    void OnGUI ()
    {
        editMode = GUI.Toggle ( new Rect ( 0, 0, 30, 30 ), editMode, string.Empty );

        if ( editMode == true )
        {

            // Play/Pause, once a frame: OnGUI runs several times a frame and the key stays down all of it
            if ( Input.GetKeyDown ( KeyCode.Space ) && playPauseFrame != Time.frameCount )
            {
                playPauseFrame = Time.frameCount;
                if ( MusicPlayer.isPlaying == true )
                {
                    MusicPlayer.Pause ();
                }
                else
                {
                    MusicPlayer.Play ();
                }
            }

            // Song time slider
            curSongTime = GUI.HorizontalSlider ( new Rect ( 0, ( Screen.height - 120 ), Screen.width, 20 ), curSongTime, 0, MusicPlayer.clip.length );
            // The slider's value is applied as a seek only when the left mouse button is released,
            // and on any release while in edit mode, not just one on the slider.
            if ( Input.GetMouseButtonUp ( 0 ) )
            {
                MusicPlayer.time = curSongTime;
            }

            // Lyric input
            newLyric = GUI.TextField ( new Rect ( Screen.width / 2, Screen.height / 2, 150, 30 ), newLyric );

            if ( GUI.Button ( addRect, "Add" ) )
            {
                SongEvents newLyricObject = new SongEvents ();
                newLyricObject.lyric = newLyric;
                // Convert.ToSingle throws when the start-position text is not a number, so no
                // event is added in that case.
                newLyricObject.time = Convert.ToSingle ( startPos );
                newLyricObject.objectType = SongEvents.objectTypes.Lyric;
                // The song data object is the one MusicEventHandler names "Current Song Data". A
                // missing object throws here.
                GameObject.Find ( "Current Song Data" ).GetComponent<SongData> ().events.Add ( newLyricObject );

                SongData lyricAddInfo = GameObject.Find ( "Current Song Data" ).GetComponent<SongData> ();
                ExternalFileManager.saveSongDataToDisk ( lyricAddInfo );
            }

            // Export button
            if ( GUI.Button ( new Rect ( 200, ( Screen.height - 100 ), 100, 100 ), "Export" ) )
            {
                SongData songExport = GameObject.Find ( "Current Song Data" ).GetComponent<SongData> ();
                ExternalFileManager.saveSongDataToDisk ( songExport );
            }
        }

        GUI.Label ( new Rect ( ( Screen.width - 200 ), ( Screen.height - 140 ), 100, 20 ), "Start Position" );
        // The field is fed curSongTime on each call, so a typed value lasts only until the next
        // OnGUI pass and startPos mostly tracks the slider.
        startPos = GUI.TextField ( new Rect ( ( Screen.width - 100 ), ( Screen.height - 140 ), 100, 20 ), curSongTime.ToString () );

        if ( GUI.Button ( new Rect ( ( Screen.width - 200 ), ( Screen.height - 100 ), 100, 100 ), "Test Icons" ) )
        {
            GameObject.Find ( "EventHandler" ).GetComponent<MusicEventHandler> ().verifyEventIcons ();
        }

        // Stop/Start
        if ( GUI.Button ( new Rect ( ( Screen.width - 100 ), ( Screen.height - 100 ), 100, 100 ), startStopText ) )
        {
            if ( startStopText == "Play" )
            {
                MusicPlayer.GetComponent<MusicAnalyzer> ().playTrack ( Convert.ToSingle ( startPos ) );
                MusicEventHandler handler = GameObject.Find ( "EventHandler" ).GetComponent<MusicEventHandler> ();
                // Resetting nextEvent to 0 on each start points the handler's current song data
                // back at its first event.
                handler.currentSongData.nextEvent = 0;

                // Only the label changes after the first press; both branches then play from
                // startPos.
                startStopText = "Restart";
            }
            else
            {
                GameObject.Find ( "MusicPlayer" ).GetComponent<MusicAnalyzer> ().playTrack ( Convert.ToSingle ( startPos ) );
                MusicEventHandler handler = GameObject.Find ( "EventHandler" ).GetComponent<MusicEventHandler> ();
                handler.currentSongData.nextEvent = 0;
            }
        }
    }
}
