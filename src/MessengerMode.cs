// Messenger message modes
// 需求说明：
// 1. USe "DONT_REQUIRE_LISTENER" carefully. Use this for "global" events only (e.g. some critical (parentless) object gets spawned, or every scene is expecting a specific event)
public enum MessengerMode {DONT_REQUIRE_LISTENER, REQUIRE_LISTENER};
