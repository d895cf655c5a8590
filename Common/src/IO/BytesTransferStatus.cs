/*
 * The three states a byte transfer can report: stopped, transferring or finished.
 */
namespace Common.IO {
    public enum BytesTransferStatus {
        Stopped,
        Transferring,
        Finished
    }
}
