/*
 * Runs special-effect groups on a background thread that ticks about every 15 ms, passing each
 * group the seconds elapsed since the last completed tick. Groups queued in GroupsToAdd and
 * GroupsToRemove are merged into Groups only during a tick, after the existing groups have
 * updated. Handlers on Groups set each inserted group's Manager to this instance, and set every
 * event of a group inactive when it is removed or the collection is cleared. Scene must be set
 * before BeginUpdating, because each tick locks its object list.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

using DaltaVex.NetDisplay;

namespace DaltaVex.Effects
{
	public class SEFManager
	{
		private const int UpdateIntervalMs = 15;

		private readonly SEFGroupCollection m_cGroups = new SEFGroupCollection() ;
		private readonly SEFGroupCollection m_cGroupsToAdd = new SEFGroupCollection();
		private readonly SEFGroupCollection m_cGroupsToRemove = new SEFGroupCollection() ;

		private Thread m_cUpdateThread;

		private bool m_bShutDown;
		private readonly ManualResetEvent m_cDoneShuttingDown = new ManualResetEvent(false);

		private DaltaVex.NetDisplay.NetDisplayScene m_cScene;

		public static object UpdateLock = new object();
		private DateTime m_cLastUpdate = DateTime.MinValue;

		public SEFGroupCollection Groups
		{
			get { return this.m_cGroups; }
		}

		internal SEFGroupCollection GroupsToAdd
		{
			get { return this.m_cGroupsToAdd; }
		}

		public SEFGroupCollection GroupsToRemove
		{
			get { return this.m_cGroupsToRemove; }
		}

		public DaltaVex.NetDisplay.NetDisplayScene Scene
		{
			get { return this.m_cScene; }
			set
			{
				this.m_cScene = value;
			}
		}

		public SEFManager()
		{
			this.m_cGroups.Inserted += HandleGroupInserted;
			this.m_cGroups.Clearing += HandleGroupsClearing;
			this.m_cGroups.Removed += HandleGroupRemoved;
		}

		public void BeginUpdating()
		{
			if (this.m_cUpdateThread == null)
			{
				this.m_bShutDown = false;
				// The event must be unsignalled again so that a later EndUpdating waits for this
				// new thread to finish.
				this.m_cDoneShuttingDown.Reset();
				this.m_cUpdateThread = new Thread(Update) {IsBackground = true, Name = "SEF Manager Update Thread"};
				this.m_cUpdateThread.Start();
			}
		}

		public void EndUpdating()
		{
			if (this.m_cUpdateThread != null)
			{
				this.m_bShutDown = true;
				// Blocks until Update leaves its loop, which happens after at least one more pass
				// of the loop.
				this.m_cDoneShuttingDown.WaitOne();
				this.m_cUpdateThread = null;
			}
		}


		/// <summary>
		/// Updates all the event groups.
		/// </summary>
		protected void Update()
		{
			m_cLastUpdate = DateTime.Now;
			this.m_cDoneShuttingDown.Reset();

			var oNetDisplayManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;

			while (true)
			{
				// Reading the flag before the pass means a shutdown request still gets one full
				// pass, after which every group is reset and the loop exits.
				bool shouldShutDown = this.m_bShutDown;

				oNetDisplayManager.BeginSynchronizedOperation();


				try
				{
					lock (this.Scene.Objects.SyncRoot)
					{
						lock (this.Groups.SyncRoot)
						{
							if (this.Groups.Count > 0 || this.GroupsToAdd.Count > 0)
							{
								if (oNetDisplayManager.TryBeginSynchronizedOperation())
								{
									DateTime cCurrentUpdate = DateTime.Now;
									// When ticks are skipped, m_cLastUpdate is not advanced, so
									// skipped time adds up. If the last completed tick was at
									// 0.000 s and this one is at 0.031 s, each group receives
									// 0.031f.
									float fElapsedTime =
										(float) cCurrentUpdate.Subtract(m_cLastUpdate).TotalSeconds;
									foreach (SEFGroup cGroup in this.Groups)
										cGroup.Update(fElapsedTime);

									lock (this.GroupsToAdd.SyncRoot)
									{
										// Queued groups join only after the current groups have
										// updated, so they receive their first elapsed time on the
										// next tick.
										foreach (SEFGroup cGroup in this.GroupsToAdd)
											this.Groups.Add(cGroup);
										this.GroupsToAdd.Clear();
									}

									lock (this.GroupsToRemove.SyncRoot)
									{
										foreach (SEFGroup cGroup in this.GroupsToRemove)
											this.Groups.Remove(cGroup);
										this.GroupsToRemove.Clear();
									}

									m_cLastUpdate = cCurrentUpdate;

									oNetDisplayManager.EndSynchronizedOperation();
								}
							}
						}
					}

					if (shouldShutDown)
					{
						foreach (SEFGroup cGroup in this.Groups)
							cGroup.Reset();
						break;
					}
				}
				finally
				{
					oNetDisplayManager.EndSynchronizedOperation();
				}

				Thread.Sleep(UpdateIntervalMs);
			}

			this.m_cDoneShuttingDown.Set();
		}

		public void ShutdownGroups()
		{
			lock (this.Groups.SyncRoot)
			{
				foreach (SEFGroup cGroup in this.Groups)
					ShutdownGroup(cGroup);
			}
		}

		private void ShutdownGroup(SEFGroup cGroup)
		{
			lock (cGroup.Events.SyncRoot)
			{
				// Setting Active to false is how an event is shut down here. Groups that are
				// removed, cleared or passed to ShutdownGroups all go through this method.
				foreach (ISEFEvent cEvent in cGroup.Events) cEvent.Active = false;
			}
		}

		void HandleGroupInserted(Utils.OEICollectionWithEvents cList, int index, object oValue)
		{
			SEFGroup cGroup = oValue as SEFGroup;
			if (cGroup != null)
				cGroup.Manager = this;
		}

		void HandleGroupsClearing(Utils.OEICollectionWithEvents cList)
		{
			foreach (SEFGroup cGroup in this.Groups)
				ShutdownGroup(cGroup);
		}

		void HandleGroupRemoved(Utils.OEICollectionWithEvents cList, int index, object value)
		{
			if (value is SEFGroup)
			{
				ShutdownGroup(value as SEFGroup);
				(value as SEFGroup).Manager = null;
			}
		}
	}
}
