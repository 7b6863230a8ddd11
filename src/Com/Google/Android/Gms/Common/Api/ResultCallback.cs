namespace Com.Google.Android.Gms.Common.Api {

/// <summary>
/// <para>Callback that receives the result of an API call.</para>
/// </summary>
public interface ResultCallback<R>
  where R : global::Com.Google.Android.Gms.Common.Api.Result
 {

/// <summary>
/// <para>Called when a pending result has been completed.</para>
/// </summary>
void onResult(R arg_Result_1);
}
}  // namespace Com.Google.Android.Gms.Common.Api
