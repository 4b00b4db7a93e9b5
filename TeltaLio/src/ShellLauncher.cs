// The program's native helpers: PlaySound plays a sound file (its flags are winmm PlaySound's:
// 0x20000 = SND_FILENAME, bit 0 = SND_ASYNC), and the window calls are P/Invoke into user32
// (Windows only: off Windows they throw DllNotFoundException).
using System;
using System.Media;
using System.Runtime.InteropServices;

public static class ShellLauncher
{
    private const int SoundAsync = 0x0001;

    /// <summary>
    /// Only bit 0 of flags decides anything here. Set, the sound plays on another thread and the
    /// call returns at once; clear, the call blocks until playback ends.
    /// </summary>
    public static void PlaySound(string file, int module, int flags)
    {
        // SoundPlayer plays only wave files; file is always read as a path or address.
        SoundPlayer player = new SoundPlayer(file);
        if ((flags & SoundAsync) != 0)
        {
            player.Play();
        }
        else
        {
            player.PlaySync();
        }
    }

    [DllImport("user32.dll")]
    public static extern IntPtr SendMessage(IntPtr window, int message, int wParam, IntPtr lParam);

    [DllImport("user32.dll")]
    public static extern bool IsWindowVisible(IntPtr window);

    [DllImport("user32.dll")]
    public static extern bool ShowWindow(IntPtr window, int command);

    [DllImport("user32.dll")]
    public static extern bool IsIconic(IntPtr window);

    [DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr window);
}
