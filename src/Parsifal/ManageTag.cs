/*
 * Carries the artist, title, duration and comment read for one file.
 */
using System;

namespace Parsifal
{
    public class ManageTag
    {
        public string Artist;
        public string Song;
        public TimeSpan Duration;
        public string Comment;
    }
}
