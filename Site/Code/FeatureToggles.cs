/// <summary>
/// Exposes two static flags through getter-only properties: IsEnabled yields true and IsDisabled
/// yields false.
/// </summary>
public class FeatureToggles {
public static bool IsEnabled {
get {
return _isEnabled;
}
}
public static bool IsDisabled {
get {
return _isDisabled;
}
}
public FeatureToggles() {
}
private static bool _isEnabled = true;
private static bool _isDisabled = false;
}
