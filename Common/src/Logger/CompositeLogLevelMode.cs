/*
 * Names the two composite log level modes: PassThrough and Static.
 */
namespace Common.Logger {
    public enum CompositeLogLevelMode {
        PassThrough,
        Static,
    }
}
