/*
 * Resolves PopupOptions into a PopupContent on a worker thread through a new ChartServiceHost.
 * Then, on the caller's synchronization context, it passes the result to onLoaded, closes it and
 * calls onDone. LoadPage and LoadPageWithCompletion use the thread pool; LoadPageAsync uses a new
 * STA thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// 在起始線程執行緒執行方法
/// </summary>
public static class PageLoadHelper
{
    public static void LoadPage(PopupOptions p, Action<PopupContent> onLoaded)
    {
        LoadPageWithCompletion(p, onLoaded, null);
    }

    public static void LoadPageWithCompletion(PopupOptions p, Action<PopupContent> onLoaded, Action onDone)
    {
        if (onLoaded == null)
            throw new ArgumentNullException(StringTable.DecodeString(-1737398559));
        PopupContent result = null;
        AsyncOperationExtensions.RunAsyncWithCompletion(delegate(AsyncOperation ao)
        {
            result = new ChartServiceHost().ResolvePage(p);
        }, delegate
        {
            // If ResolvePage threw, this still runs with result null and the error goes to
            // Application.OnThreadException. A throwing onLoaded still closes the content but
            // skips onDone.
            try
            {
                onLoaded(result);
            }
            finally
            {
                if (result != null)
                    result.Close();
            }
            if (onDone != null)
                onDone();
        });

        // Processes pending messages once and returns without waiting for the result.
        Application.DoEvents();
    }

    public static void LoadPageAsync(PopupOptions p, Action<PopupContent> onLoaded, Action onDone)
    {
        if (onLoaded == null)
            throw new ArgumentNullException(StringTable.DecodeString(-1737398538));
        PopupContent result = null;
        AsyncOperationExtensions.RunOnStaThread(delegate(AsyncOperation ao)
        {
            result = new ChartServiceHost().ResolvePage(p);
        }, delegate
        {
            try
            {
                onLoaded(result);
            }
            finally
            {
                if (result != null)
                    result.Close();
            }
            if (onDone != null)
                onDone();
        });

        Application.DoEvents();
    }
}
