/*
 * Mutable state shared between the window and the background run: a queue of pending drops plus
 * start and stop flags.
 */
using System;
using System.Collections.Concurrent;

namespace playlist_creator
{
    public class State
    {
        public ConcurrentQueue<string[]>? queue { get; set; }
        public String[] _path_list { get; set; }

        public Boolean? lock_flag { get; set; }

        public Boolean? stop_flag { get; set; }

        public State()
        {
        }
    }
}
