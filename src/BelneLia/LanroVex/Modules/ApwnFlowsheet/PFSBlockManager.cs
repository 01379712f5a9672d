/*
 * Wraps one AcsBlock so that, once AddToNotifyRequest has been called with the database top,
 * change notifications for that block go to OnAcsNotify tagged with the block's ID.
 */
using System;
using System.Linq;
using BelneLia.Adb.Acs;
using BelneLia.Adb.Interfaces;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
	public class PFSBlockManager
	{
		public string ModelType;

		AcsBlock _block;


		public PFSBlockManager(AcsBlock block)
		{
			_block = block;
		}

		public void AddToNotifyRequest(IAdbTop top)
		{
			AcsNotifyRequest notifyRequest = new AcsNotifyRequest(top, OnAcsNotify);
			notifyRequest.AddNotify(_block, _block.ID);

		}


		private void OnAcsNotify(IAcsNotificationHolder notification)
		{
			// A null or empty notification list is skipped; each notification's change description
			// and tag are read in turn.
			if ((notification.Notifications != null ? notification.Notifications.Count() : 0) > 0)
			{
                foreach (IAcsNotification noti in notification.Notifications)
                {
                    IAcsChange change = noti.Change;
                    object tag = noti.notifyTag;

                    var desc = change.Description;
                }
			}
		}
	}
}
