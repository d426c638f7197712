using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace IxvaBex.NWN2.Search
{
    /// <summary>
    /// Searches the files of one search, in parallel.
    /// </summary>
    internal sealed class FindRun
    {
        public const int MaxResults = 2000;
        private const int Threads = 16;

        private readonly List<FindFile> m_cFiles;
        private readonly FindQuery m_cQuery;
        private readonly List<FoundItem>[] m_cDone;
        private readonly ConcurrentQueue<FoundItem> m_cFound = new ConcurrentQueue<FoundItem>();
        private readonly object m_oQueueLock = new object();

        private int m_iCount;
        private int m_iQueued;
        private int m_iNext;
        private int m_iRunning;
        private int m_iRead;
        private int m_iUnread;
        private volatile bool m_bStop;
        private volatile bool m_bDone;
        private volatile bool m_bFull;

        public FindRun(List<FindFile> cFiles, FindQuery cQuery, int iAlreadyFound)
        {
            m_cFiles = cFiles;
            m_cQuery = cQuery;
            // The count starts from results already found, so MaxResults caps the whole search,
            // not just this run.
            m_iCount = iAlreadyFound;
            m_cDone = new List<FoundItem>[cFiles.Count];
        }

        public int Files { get { return m_cFiles.Count; } }

        public int Read { get { return Volatile.Read(ref m_iRead); } }

        public int Unread { get { return Volatile.Read(ref m_iUnread); } }

        public bool Done { get { return m_bDone; } }

        public bool Full { get { return m_bFull; } }

        public void Start()
        {
            // At least one worker starts even with no files, so one worker always finishes and
            // sets Done.
            int _Threads = Math.Max(1, Math.Min(Threads, m_cFiles.Count));
            // This is set before any worker starts, so an early finisher cannot take the count to
            // zero while others are still to start.
            m_iRunning = _Threads;
            for (int _Each = 0; _Each < _Threads; _Each++)
                StartThread();
        }

        public void Stop()
        {
            m_bStop = true;
        }

        /// <summary>
        /// The next result a file turned up. In the order the files were given, and within a
        /// file in the order it reads.
        /// </summary>
        public bool TryTake(out FoundItem cItem)
        {
            return m_cFound.TryDequeue(out cItem);
        }

        private void StartThread()
        {
            new Thread(Run) { IsBackground = true, Priority = ThreadPriority.BelowNormal, Name = "Find Worker" }.Start();
        }

        /// <summary>
        /// A worker. Takes the next file, searches it, queues what it found.
        /// </summary>
        private void Run()
        {
            int _File;
            // Increment minus one gives each index to exactly one worker. The first index past the
            // end, or Stop, ends that worker.
            while (!m_bStop && (_File = Interlocked.Increment(ref m_iNext) - 1) < m_cFiles.Count)
            {
                List<FoundItem> _Here = new List<FoundItem>();
                // A file that could not be read still counts as read and still reaches Finished,
                // or every later file would wait on it.
                if (!FindFiles.Search(m_cFiles[_File], m_cQuery, _Here)) Interlocked.Increment(ref m_iUnread);
                Interlocked.Increment(ref m_iRead);
                // This must run for every file taken. A skipped slot would hold back every file
                // after it.
                Finished(_File, _Here);
            }
            // The last worker out sets Done. Every worker has left Finished by then, so nothing is
            // queued after Done reads true.
            if (Interlocked.Decrement(ref m_iRunning) == 0) m_bDone = true;
        }

        /// <summary>
        /// Keeps the results of the files in the order they are in the list. A finished file
        /// waits until everything before it is done and has been queued, so the order on screen
        /// is the order the files are in no matter which thread finished first.
        /// </summary>
        private void Finished(int iFile, List<FoundItem> cHere)
        {
            lock (m_oQueueLock)
            {
                m_cDone[iFile] = cHere;
                // This flushes the unbroken run of finished files from the first one not yet
                // queued. After Stop nothing more is queued.
                while (m_iQueued < m_cDone.Length && m_cDone[m_iQueued] != null && !m_bStop)
                {
                    Queue(m_cDone[m_iQueued]);
                    // The slot is emptied once queued, so only finished, unqueued results are
                    // held.
                    m_cDone[m_iQueued++] = null;
                }
            }
        }

        private void Queue(List<FoundItem> cHere)
        {
            foreach (FoundItem _Each in cHere)
            {
                // The count rises before the test, so the result that would pass the cap is not
                // queued. With 1995 already found and a file of 10, five are queued, then Full and
                // Stop are set.
                if (++m_iCount > MaxResults)
                {
                    m_bFull = true;
                    m_bStop = true;
                    return;
                }
                m_cFound.Enqueue(_Each);
            }
        }
    }
}
