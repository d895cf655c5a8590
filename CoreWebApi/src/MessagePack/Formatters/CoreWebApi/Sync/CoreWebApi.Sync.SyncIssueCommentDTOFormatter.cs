/*
 * Converts a SyncIssueCommentDTO to and from a MessagePack map of twelve entries keyed by member
 * name. Serialize writes the entries in a fixed order through prebuilt key spans and the
 * formatters from options.Resolver. Deserialize accepts the keys in any order and identifies each
 * one from its length and its bytes. It skips unknown keys, so input with extra or missing entries
 * still produces an object. The reply and mention members make the key dispatch deeper than in the
 * simpler DTOs, because some keys need up to three chunk comparisons.
 */
using MessagePack;
using System;
using System.Buffers;
using CoreWebApi.Sync;

#pragma warning disable 219
namespace MessagePack.Formatters.CoreWebApi.Sync {
	public sealed class SyncIssueCommentDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueCommentDTO> {
		/// <summary>
		/// Serialize emits each of these spans as a key; only the 11-, 12-, 10- and 14-length keys
		/// are read back by comparing against a span, and the rest are matched by constants in
		/// Deserialize.
		/// </summary>
		private static ReadOnlySpan<byte> GetSpan_Id() { return new byte[] {162, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_Value() { return new byte[] {165, 86, 97, 108, 117, 101}; }
		private static ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] {171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }
		private static ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] {172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }
		private static ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] {170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }
		private static ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_ReplyCreatedByUserId() { return new byte[] {180, 82, 101, 112, 108, 121, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_ReplyCreatedByTeamId() { return new byte[] {180, 82, 101, 112, 108, 121, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_ReplyId() { return new byte[] {167, 82, 101, 112, 108, 121, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_IssueId() { return new byte[] {167, 73, 115, 115, 117, 101, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_MentionUserIds() { return new byte[] {174, 77, 101, 110, 116, 105, 111, 110, 85, 115, 101, 114, 73, 100, 115}; }
		
		public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueCommentDTO value, MessagePackSerializerOptions options) {
			// A null comment becomes a single nil, which Deserialize turns back into null.
			if (value == null) {
				writer.WriteNil();
				return;
			}
			IFormatterResolver formatterResolver = options.Resolver;
			// Twelve must equal the number of key/value pairs written below, or readers lose their
			// place in the stream.
			writer.WriteMapHeader(12);
			writer.WriteRaw(GetSpan_Id());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
			writer.WriteRaw(GetSpan_Value());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Value, options);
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
			writer.WriteRaw(GetSpan_ReplyCreatedByUserId());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ReplyCreatedByUserId, options);
			writer.WriteRaw(GetSpan_ReplyCreatedByTeamId());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ReplyCreatedByTeamId, options);
			writer.WriteRaw(GetSpan_ReplyId());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ReplyId, options);
			writer.WriteRaw(GetSpan_IssueId());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueId, options);
			writer.WriteRaw(GetSpan_MentionUserIds());
			// MentionUserIds goes through whatever formatter the resolver has for List<string>, so
			// its element handling is set by options rather than here.
			formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<string>>().Serialize(ref writer, value.MentionUserIds, options);
		}
		
		#pragma warning disable CS0183
		public global::CoreWebApi.Sync.SyncIssueCommentDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options) {
			if (reader.TryReadNil()) {
				return null;
			}

			options.Security.DepthStep(ref reader);
			IFormatterResolver formatterResolver = options.Resolver;
			var length = reader.ReadMapHeader();
			var ____result = new global::CoreWebApi.Sync.SyncIssueCommentDTO();
		
			// Each pass must consume exactly one key and one value, either by deserializing it or
			// by reader.Skip(), or the next key would be read from the middle of a value.
			for (int i = 0; i < length; i++) {
				var stringKey = MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
				switch (stringKey.Length) {
					default:
					// Every goto FAIL in the cases below lands here, so a key that matches no
					// member only costs skipping its value and the loop stays aligned.
					FAIL:
						reader.Skip();
						continue;
					case 2:
						if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673uL) {
							goto FAIL;
						}
						____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
						continue;
					case 5:
						// Value is the only five-length key, so one GetKey comparison checks the
						// whole key.
						if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435761733974uL) {
							goto FAIL;
						}
						____result.Value = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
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

					case 20:
						// Both Reply...Id keys have this length and the same first chunk. The
						// second chunk separates the Team and User forms, and a third GetKey call
						// checks what remains of the key before any assignment.
						if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7309979333965145426uL) {
							goto FAIL;
						}
						key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
						if(key == 7301594221933589601uL) {
							if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1682533729uL) {
								goto FAIL;
							}
							____result.ReplyCreatedByTeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
							continue;
						} else if (key == 8310682013441291361uL) {
							if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1682535013uL) {
								goto FAIL;
							}
							____result.ReplyCreatedByUserId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
							continue;
						} else {
							goto FAIL;
						}

					case 7:
						// IssueId and ReplyId share this length, and their single chunk differs,
						// so one GetKey value selects the member.
						key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
						if(key == 28228197782090569uL) {
							____result.IssueId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
							continue;
						} else if (key == 28228283530241362uL) {
							____result.ReplyId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
							continue;
						} else {
							goto FAIL;
						}

					case 14:
						// MentionUserIds is the only fourteen-length key, and it is matched by a
						// full byte comparison against its span.
						if(!stringKey.SequenceEqual(GetSpan_MentionUserIds().Slice(1))) goto FAIL;
						____result.MentionUserIds = formatterResolver.GetFormatterWithVerify<System.Collections.Generic.List<string>>().Deserialize(ref reader, options);
						continue;
				}
			}
		
			// Undoes the DepthStep above, so that later sibling objects are measured from the same
			// depth.
			reader.Depth--;
			return ____result;
		}
		#pragma warning restore CS0183
	}
}

#pragma warning restore 219
