/*
 * Replays DynamicData list change sets onto an ISourceList so that it follows another list stream.
 * CreateAdaptor wraps the source list in a private adaptor. The adaptor's Adapt applies every
 * change of a set inside a single Edit call, so subscribers of the source list see one combined
 * change set per batch. Adds and removes work by item value, while moves work by index.
 */
using System;
using Common.Extension;
using DynamicData;

namespace Presentation.Extension
{
    public static class ISourceListExtensions
    {
        public static IChangeSetAdaptor<T> CreateAdaptor<T>(this ISourceList<T> sourceList)
        {
            return new SourceListChangeSetAdaptor<T>(sourceList);
        }

        class SourceListChangeSetAdaptor<T> : IChangeSetAdaptor<T>
        {
            private readonly ISourceList<T> _sourceList;

            public SourceListChangeSetAdaptor(ISourceList<T> sourceList)
            {
                sourceList.AssertNotNull(nameof(sourceList));
                this._sourceList = sourceList;
            }

            public void Adapt(IChangeSet<T> changes)
            {
                if (changes == null)
                {
                    throw new ArgumentNullException(nameof(changes));
                }

                // Edit batches all changes of this set, so observers of the target list get one
                // notification instead of one per change.
                this._sourceList.Edit(list =>
                                      {
                                          foreach (var change in changes)
                                          {
                                              var item = change.Item;
                                              // Reasons with no case here, such as Refresh, fall
                                              // through the switch and leave the target list
                                              // untouched.
                                              switch (change.Reason)
                                              {
                                                  case ListChangeReason.Add:
                                                      // The item is appended at the end whatever index the
                                                      // change records.
                                                      list.Add(item.Current);
                                                      break;

                                                  case ListChangeReason.AddRange:
                                                      list.Add(change.Range);
                                                      break;

                                                  case ListChangeReason.Replace:
                                                      // Replace locates the old item by value and puts the
                                                      // new one in its place. Previous is read directly
                                                      // because a Replace change carries the old item.
                                                      list.Replace(item.Previous.Value, item.Current);
                                                      break;

                                                  case ListChangeReason.Remove:
                                                      // Removal is by value, so the first equal item goes,
                                                      // not necessarily the one at the change's index.
                                                      list.Remove(item.Current);
                                                      break;

                                                  case ListChangeReason.RemoveRange:
                                                      list.Remove(change.Range);
                                                      break;

                                                  case ListChangeReason.Moved:
                                                      // A move is applied by index, so it relies on the
                                                      // target list holding the items in the same order as
                                                      // the source of the changes.
                                                      list.Move(item.PreviousIndex, item.CurrentIndex);
                                                      break;

                                                  case ListChangeReason.Clear:
                                                      list.Clear();
                                                      break;
                                              }
                                          }
                                      });
            }
        }
    }
}
