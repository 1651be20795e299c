/*
 * Holds what the config file stores: the UniqueId of the selected weblog and a
 * publish-confirmation flag that stays null until set.
 */
using System;

namespace Syveren.Blogging
{
    public class Config
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor.
        /// </summary>
        public Config()
	    {
        }

        public Config(Guid selectedWeblogUniqueId)
        {
            this.selectedWeblogUniqueId = selectedWeblogUniqueId;
        }

        Guid selectedWeblogUniqueId;
        public Guid SelectedWeblogUniqueId
        {
	        get { return this.selectedWeblogUniqueId; }
	        set { this.selectedWeblogUniqueId = value; }
        }

        bool? confirmPublish;
        public bool? ConfirmPublish
        {
	        get { return this.confirmPublish; }
	        set { this.confirmPublish = value; }
        }
    }
}
