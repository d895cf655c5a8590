namespace ApplicationService.Contract.Notification
{
    /// <summary>
    /// Represents a local notification.
    /// </summary>
    public struct LocalNotification
    {
        /// <summary>
        /// Notification Identifier
        /// </summary>
        public int Identifier { get; set; }

        /// <summary>
        /// Title of the notification
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Body of the notification
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Payload of the notification.
        /// </summary>
        public string Payload { get; set; }
    }
}
