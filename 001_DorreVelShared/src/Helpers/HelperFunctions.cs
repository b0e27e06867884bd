/*
 * Static helpers: one probes a URL with an HTTP HEAD request, and a pair lifts every ContainerNode
 * ancestor of a node to a high z-order and later restores their original z-orders. The pair shares
 * zOrderTable, which maps each raised value back to the z-order it replaced. So resetZOrder must
 * follow BubbleAnimationToTop for the same node while the ancestor chain and raised values are
 * unchanged.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Services;
using DorreVel.Shared.Services.Mobile;
using System;
using System.Collections.Generic;
using System.Net;

namespace DorreVel.Shared.Helpers
{
    public static class HelperFunctions
    {

        public static Dictionary<int, int> zOrderTable;
        public static int zOrderCounterHelper;

        public static bool IsRemoteReachable(string url, int timeout = 5000)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Timeout = timeout;
            req.Method = "HEAD";
            try
            {
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                {
                    // Only status 200 counts as reachable; GetResponse throws on error statuses
                    // and timeouts, which the catch turns into false.
                    return (int)resp.StatusCode == 200;
                }
            }
            catch (Exception e)
            {
                App.Log("IsRemoteReachable", e.Message, e, true, MobilePriority.Error);
                return false;
            }
        }

        public static void BubbleAnimationToTop(CCNode theAnim)
        {
            CCNode current = theAnim;

            if (zOrderTable == null)
            {
                zOrderTable = new Dictionary<int, int>();
                // The counter starts at 9999 and rises with each raised ancestor and is never
                // lowered, so two ContainerNode ancestors get 9999 and 10000 and later calls keep
                // climbing.
                zOrderCounterHelper = 9999;
            }
            while (current != null)
            {
                current = current.Parent;
                if (current is ContainerNode)
                {
                    zOrderTable.Add(zOrderCounterHelper, current.ZOrder);
                    current.ZOrder = zOrderCounterHelper;
                    zOrderCounterHelper++;
                }
            }
        }

        public static void resetZOrder(CCNode theAnim)
        {
            if (zOrderTable != null)
            {
                CCNode current = theAnim;
                while (current != null)
                {
                    current = current.Parent;
                    if (current is ContainerNode)
                    {
                        int tempZOrder = current.ZOrder;
                        // The current z-order serves as the key, so this relies on it still being
                        // the value assigned during bubbling.
                        current.ZOrder = zOrderTable[tempZOrder];
                        zOrderTable.Remove(tempZOrder);
                    }
                }
            }
        }
    }
}
