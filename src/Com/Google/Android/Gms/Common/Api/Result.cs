namespace Com.Google.Android.Gms.Common.Api {

/// <summary>
/// <para>Result of an API call, which contains information about the outcome of the call via Status.</para>
/// </summary>
public interface Result {

/// <summary>
/// <para>Returns the status of the call.</para>
/// </summary>
Com.Google.Android.Gms.Common.Api.Status getStatus();
}
}  // namespace Com.Google.Android.Gms.Common.Api
