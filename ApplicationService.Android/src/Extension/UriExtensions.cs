/*
 * Finds a file name for an Android URI, reading the display-name column through the content
 * resolver for content URIs and otherwise using the last path segment.
 */
using Android.Net;
using System;

namespace ApplicationService.Android.Extension
{
  public static class UriExtensions
  {
    public static String GetFileName(this global::Android.Net.Uri uri)
    {
      String? result = null;

      if (uri.Scheme == "content")
      {
        using global::Android.Database.ICursor? cursor = global::Android.App.Application.Context.ContentResolver.Query(uri, null, null, null, null);

        if (cursor is not null && cursor.MoveToFirst())
        {
          int index = cursor.GetColumnIndex(global::Android.Provider.OpenableColumns.DisplayName);
          if (index >= 0)
          {
            result = cursor.GetString(index);
          }
        }
      }

      // Covers other schemes, an empty cursor, a missing column and a null value.
      if (result is null)
      {
        result = uri.LastPathSegment;
        // Keeps only the text after the last slash, so "a/b.txt" becomes "b.txt".
        var cut = result!.LastIndexOf('/');
        if (cut != -1)
        {
          result = result.Substring(cut + 1);
        }
      }

      return result!;
    }
  }
}
