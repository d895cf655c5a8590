/*
 * Converts a SyncIssueAssigneeDTO to and from a MessagePack map keyed by member-name strings.
 * Serialize writes a nine-entry map in a fixed order, emitting each key as a prebuilt byte span
 * and passing each value to the formatter that options.Resolver supplies for its type. Deserialize
 * reads the map back in any key order. It picks the member first by key length and then by the key
 * bytes, and it skips entries it does not recognise. A missing key leaves that member at its
 * constructed default.
 */
using MessagePack;
using System;
using System.Buffers;
using CoreWebApi.Sync;

#pragma warning disable 219
namespace MessagePack.Formatters.CoreWebApi.Sync {
	public sealed class SyncIssueAssigneeDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueAssigneeDTO> {
		/// <summary>
		/// Serialize writes each of these spans verbatim as a key. Deserialize compares against
		/// only the 10-, 11- and 12-length ones, and matches the other keys against numeric
		/// constants, so renaming a key means changing both the span and its matching case.
		/// </summary>
		private static ReadOnlySpan<byte> GetSpan_Id() { return new byte[] {162, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] {171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }
		private static ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] {172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }
		private static ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] {170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }
		private static ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_TeamId() { return new byte[] {166, 84, 101, 97, 109, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_UserIds() { return new byte[] {167, 85, 115, 101, 114, 73, 100, 115}; }
		private static ReadOnlySpan<byte> GetSpan_IssueId() { return new byte[] {167, 73, 115, 115, 117, 101, 73, 100}; }
		
		public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueAssigneeDTO value, MessagePackSerializerOptions options) {
			if (value == null) {
				writer.WriteNil();
				return;
			}
			IFormatterResolver formatterResolver = options.Resolver;
			// The header promises nine key/value pairs, which must match the nine
			// WriteRaw/Serialize pairs below; changing the members without changing this count
			// leaves a reader misaligned on whatever data follows.
			writer.WriteMapHeader(9);
			writer.WriteRaw(GetSpan_Id());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
			writer.WriteRaw(GetSpan_CreatedDate());
			formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.CreatedDate, options);
			writer.WriteRaw(GetSpan_ReceivedDate());
			formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.ReceivedDate, options);
			writer.WriteRaw(GetSpan_SyncedDate());
			formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.SyncedDate, options);
			writer.WriteRaw(GetSpan_CreatedByUserId());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByUserId, options);
			writer.WriteRaw(GetSpan_CreatedByTeamId());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CreatedByTeamId, options);
			writer.WriteRaw(GetSpan_TeamId());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TeamId, options);
			writer.WriteRaw(GetSpan_UserIds());
			formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<string>>().Serialize(ref writer, value.UserIds, options);
			writer.WriteRaw(GetSpan_IssueId());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueId, options);
		}
		
		#pragma warning disable CS0183
		public global::CoreWebApi.Sync.SyncIssueAssigneeDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options) {
			if (reader.TryReadNil()) {
				return null;
			}

			// DepthStep raises reader.Depth and enforces the nesting limit from options.Security;
			// the matching decrement is done just before the return.
			options.Security.DepthStep(ref reader);
			IFormatterResolver formatterResolver = options.Resolver;
			var length = reader.ReadMapHeader();
			// Members whose keys never appear keep what the parameterless constructor gave them,
			// and a key that appears twice is assigned twice, so the later value wins.
			var ____result = new global::CoreWebApi.Sync.SyncIssueAssigneeDTO();
		
			for (int i = 0; i < length; i++) {
				var stringKey = MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
				// Switching on key length narrows the candidates before any byte comparison; a
				// length that no member uses falls to default, and its value is skipped.
				switch (stringKey.Length) {
					default:
					FAIL:
						reader.Skip();
						continue;
					case 2:
						// GetKey takes the next chunk from the front of stringKey, which it
						// advances through the ref parameter, and returns that chunk as an integer
						// to compare with a constant.
						if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673uL) {
							goto FAIL;
						}
						____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
						continue;
					case 11:
						if(!stringKey.SequenceEqual(GetSpan_CreatedDate().Slice(1))) goto FAIL;
						____result.CreatedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
						continue;
					case 12:
						if(!stringKey.SequenceEqual(GetSpan_ReceivedDate().Slice(1))) goto FAIL;
						____result.ReceivedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
						continue;
					case 10:
						if(!stringKey.SequenceEqual(GetSpan_SyncedDate().Slice(1))) goto FAIL;
						____result.SyncedDate = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
						continue;
					case 15:
						// CreatedByUserId and CreatedByTeamId have the same length and share this
						// first chunk; a second GetKey call on the rest of the key picks between
						// them.
						if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4784060254698959427uL) {
							goto FAIL;
						}
						var key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
						if(key == 28228231805359225uL) {
							____result.CreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
							continue;
						} else if (key == 28228253348222329uL) {
							____result.CreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
							continue;
						} else {
							goto FAIL;
						}

					case 6:
						if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110266530489684uL) {
							goto FAIL;
						}
						____result.TeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
						continue;
					case 7:
						// IssueId and UserIds share this length but differ within the first chunk,
						// so one GetKey result chooses the member directly with no prefix check.
						key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
						if(key == 28228197782090569uL) {
							____result.IssueId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
							continue;
						} else if (key == 32479888936366933uL) {
							____result.UserIds = formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
							continue;
						} else {
							goto FAIL;
						}

				}
			}
		
			reader.Depth--;
			return ____result;
		}
		#pragma warning restore CS0183
	}
}

#pragma warning restore 219
