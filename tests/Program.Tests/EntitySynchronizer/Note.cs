/*
 * A test entity holding an id, a text and a count of UpdateFrom calls, each call copying the other
 * note's text, so tests can tell which instances were updated and how often.
 */
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Entity;

namespace Program.Tests.EntitySynchronizer
{
    /// <summary>
    /// A small synchronizable entity for the tests.
    /// </summary>
    internal class Note : BaseEntity, ISynchronizableEntity<Note>
    {
        public Note(string id, string text = null) : base(id)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public int Updates { get; private set; }

        public void UpdateFrom(Note entity)
        {
            Text = entity.Text;
            Updates++;
        }
    }
}
