namespace GARRALIA.Util
{
    /// <summary>
    /// Progress of a long operation: a message and a value out of a total.
    /// </summary>
    public class Status
    {
        public Status()
        {
        }

        public Status(string message, int progressValue, int progressTotal)
        {
            Message = message;
            ProgressValue = progressValue;
            ProgressTotal = progressTotal;
        }

        public string Message { get; set; }

        public int ProgressValue { get; set; }

        public int ProgressTotal { get; set; }
    }
}
