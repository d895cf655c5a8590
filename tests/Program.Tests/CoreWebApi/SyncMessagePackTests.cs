/*
 * Checks the sync DTOs against MessagePack using the client's serializer options. The first test
 * round-trips a pull holding one record of each kind, including nested lists, decimals and
 * nullable sizes. The second reads a map written by hand with string keys, to show that keys the
 * DTO does not know are skipped and that lists missing from the payload come back empty rather
 * than null.
 */
using System;
using System.Buffers;
using System.Linq;
using CoreWebApi.Sync;
using MessagePack;
using MessagePack.Resolvers;
using Xunit;

namespace Program.Tests.CoreWebApi
{
    public class SyncMessagePackTests
    {
        // The options the sync client serialises with: the generated resolver, then the built-in
        // one, LZ4 compressed.
        private static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard
            .WithResolver(CompositeResolver.Create(GeneratedResolver.Instance, BuiltinResolver.Instance))
            .WithCompression(MessagePackCompression.Lz4BlockArray);

        [Fact]
        public void PullReadsBackWithItsNestedRecords()
        {
            // The value is given as UTC so that the timestamp written for it reads back with the
            // same ticks.
            var synced = new DateTime(2026, 3, 1, 8, 30, 0, DateTimeKind.Utc);
            var pull = new SyncPullDTO();
            // The nested lists are filled with collection initializers, which only works because
            // the DTOs create these lists themselves.
            pull.Upsert.ProcessTemplates.Add(new SyncProcessTemplateDTO
            {
                Id = "pt1",
                SyncedDate = synced,
                FormTemplates =
                {
                    new SyncFormTemplateDTO
                    {
                        Id = "ft1",
                        Optional = true,
                        FormStatuses = { new SyncFormStatusDTO { Id = "fs1", IsTerminal = true, EditableFormFieldTags = { "sign" } } },
                    },
                },
            });
            pull.Upsert.IssueTemplates.Add(new SyncIssueTemplateDTO { Id = "it1", IssueStatuses = { new SyncIssueStatusDTO { Id = "is1", Sort = 2 } } });
            pull.Upsert.Categories.Add(new SyncCategoryDTO { Id = "c1", Subcategories = { new SyncSubcategoryDTO { Id = "s1", CategoryId = "c1" } } });
            // FileSize is nullable, hence the cast to ulong? in the comparison below.
            pull.Upsert.Resources.Add(new SyncResourceDTO { Id = "r1", ResourceType = ResourceType.PresetSpreadsheet, FileSize = 12345UL });
            pull.Upsert.Forms.Add(new SyncFormDTO { Id = "f1", Rank = 1.5m });
            pull.Remove.Issues.Add("gone");

            // Serialises and deserialises with the same options, so both directions go through
            // LZ4.
            var back = MessagePackSerializer.Deserialize<SyncPullDTO>(MessagePackSerializer.Serialize(pull, Options), Options);

            var processTemplate = back.Upsert.ProcessTemplates.Single();
            Assert.Equal(synced, processTemplate.SyncedDate);
            var formTemplate = processTemplate.FormTemplates.Single();
            Assert.True(formTemplate.Optional);
            var formStatus = formTemplate.FormStatuses.Single();
            Assert.Equal(("fs1", true, "sign"), (formStatus.Id, formStatus.IsTerminal, formStatus.EditableFormFieldTags.Single()));
            Assert.Equal(2, back.Upsert.IssueTemplates.Single().IssueStatuses.Single().Sort);
            Assert.Equal("c1", back.Upsert.Categories.Single().Subcategories.Single().CategoryId);
            var resource = back.Upsert.Resources.Single();
            Assert.Equal((ResourceType.PresetSpreadsheet, (ulong?)12345UL), (resource.ResourceType, resource.FileSize));
            Assert.Equal(1.5m, back.Upsert.Forms.Single().Rank);
            Assert.Equal("gone", back.Remove.Issues.Single());
        }

        [Fact]
        public void PullFromAServerWithOtherKeysSkipsTheUnknownAndKeepsEveryListNonNull()
        {
            // Builds the payload by hand and without compression; the test shows that the
            // compressing options still read it.
            var buffer = new ArrayBufferWriter<byte>();
            var writer = new MessagePackWriter(buffer);
            // Keys are written as strings, so the DTOs are matched by property name.
            writer.WriteMapHeader(1);
            writer.Write("Upsert");
            writer.WriteMapHeader(2);
            // Announcements and Thumbnail stand for keys beyond the DTO; deserialising must skip
            // them rather than fail.
            writer.Write("Announcements");
            writer.WriteArrayHeader(0);
            writer.Write("Resources");
            writer.WriteArrayHeader(1);
            writer.WriteMapHeader(3);
            writer.Write("Id");
            writer.Write("r1");
            writer.Write("Thumbnail");
            writer.Write(true);
            // The server numbers resource types as the enum does: 7 is a preset spreadsheet.
            writer.Write("ResourceType");
            writer.Write(7);
            writer.Flush();

            var pull = MessagePackSerializer.Deserialize<SyncPullDTO>(buffer.WrittenMemory, Options);

            var resource = pull.Upsert.Resources.Single();
            // MimeType is absent from the payload and comes back as an empty string, not null.
            Assert.Equal(("r1", ResourceType.PresetSpreadsheet, string.Empty), (resource.Id, resource.ResourceType, resource.MimeType));
            // Users, IssueTemplates and the whole Remove part are absent, yet they read as empty
            // lists.
            Assert.Empty(pull.Upsert.Users);
            Assert.Empty(pull.Upsert.IssueTemplates);
            Assert.Empty(pull.Remove.Issues);
        }
    }
}
