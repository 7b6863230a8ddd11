/*
 * Delegate that reports progress for an identifier and answers through a boolean callback.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.Native;


namespace GooglePlayGames
{

  internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

}  // namespace GooglePlayGames
