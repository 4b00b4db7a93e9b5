/*
 * Drains queued server responses on the calling thread. It peeks each response under the lock,
 * handles it outside the lock, and dequeues it only afterwards. A response therefore stays at the
 * head of the queue while its handler runs. The loop returns once the queue is empty.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using M4.DataServer;


public partial class MarketDataView : BarAggregatorControl, IWCFConnectionCallback
{
    private void DispatchResponses() {
        while (true) {
            ResponseMessage response = null;
            lock (responseQueue) {
                if (responseQueue.Count > 0) {
                    response = responseQueue.Peek();
                }
            }

            if (response == null) {
                return;
            }

            if (response is DataFeedListResponse) {
                OnDataFeedListReceived((DataFeedListResponse) response);
            } else if (response is HistoryResponse) {
                HistoryResponse history = (HistoryResponse) response;
                OnBarsReceived(history.ID, history.Bars);
            } else if (response is NewTickResponse) {
                Tick[] ticks = ((NewTickResponse) response).Tick;
                for (int index = 0; index < ticks.Length; index++) {
                    Tick tick = ticks[index];
                    if (!this.IsDisposed) {
                        this.BeginInvoke(new Action<Tick>(OnTickReceived), new object[] { tick });
                    }
                }
            } else {
                // Any other response type only trips the assert in debug builds; it is still
                // dequeued below.
                Debug.Assert(false);
            }

            lock (responseQueue) {
                if (responseQueue.Count > 0) {
                    responseQueue.Dequeue();
                }

                if (responseQueue.Count == 0) {
                    return;
                }
            }
        }
    }
}
