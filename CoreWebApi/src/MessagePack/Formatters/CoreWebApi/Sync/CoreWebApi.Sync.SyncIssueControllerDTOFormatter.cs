/*
 * Converts a SyncIssueControllerDTO to and from a MessagePack map of eight entries keyed by member
 * name. Serialize writes a map header and then one prebuilt key span and one resolver-formatted
 * value per member, in a fixed order. Deserialize starts from a new DTO and reads the entries in
 * whatever order they arrive. It matches each key by length and then by its bytes, and it skips
 * any entry it cannot match.
 */
using MessagePack;
using System;
using System.Buffers;
using CoreWebApi.Sync;

#pragma warning disable 219
namespace MessagePack.Formatters.CoreWebApi.Sync {
	public sealed class SyncIssueControllerDTOFormatter : IMessagePackFormatter<global::CoreWebApi.Sync.SyncIssueControllerDTO> {
		/// <summary>
		/// These spans are the exact key bytes that Serialize writes. The 10-, 11- and 12-length
		/// keys are also matched against them when reading, while the others are matched by numeric
		/// constants.
		/// </summary>
		private static ReadOnlySpan<byte> GetSpan_Id() { return new byte[] {162, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_IssueId() { return new byte[] {167, 73, 115, 115, 117, 101, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_CreatedDate() { return new byte[] {171, 67, 114, 101, 97, 116, 101, 100, 68, 97, 116, 101}; }
		private static ReadOnlySpan<byte> GetSpan_ReceivedDate() { return new byte[] {172, 82, 101, 99, 101, 105, 118, 101, 100, 68, 97, 116, 101}; }
		private static ReadOnlySpan<byte> GetSpan_SyncedDate() { return new byte[] {170, 83, 121, 110, 99, 101, 100, 68, 97, 116, 101}; }
		private static ReadOnlySpan<byte> GetSpan_CreatedByUserId() { return new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 85, 115, 101, 114, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_CreatedByTeamId() { return new byte[] {175, 67, 114, 101, 97, 116, 101, 100, 66, 121, 84, 101, 97, 109, 73, 100}; }
		private static ReadOnlySpan<byte> GetSpan_TeamId() { return new byte[] {166, 84, 101, 97, 109, 73, 100}; }
		
		public void Serialize(ref MessagePackWriter writer, global::CoreWebApi.Sync.SyncIssueControllerDTO value, MessagePackSerializerOptions options) {
			if (value == null) {
				writer.WriteNil();
				return;
			}
			IFormatterResolver formatterResolver = options.Resolver;
			// Eight must stay equal to the number of key/value pairs written after it, or the
			// encoded map would not line up with its contents.
			writer.WriteMapHeader(8);
			writer.WriteRaw(GetSpan_Id());
			// The write order here does not constrain readers, because Deserialize dispatches on
			// the key text, not on its position.
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
			writer.WriteRaw(GetSpan_IssueId());
			formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.IssueId, options);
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
		}
		
		#pragma warning disable CS0183
		public global::CoreWebApi.Sync.SyncIssueControllerDTO Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options) {
			if (reader.TryReadNil()) {
				return null;
			}

			// Raises reader.Depth and enforces the configured nesting limit before any member is
			// read.
			options.Security.DepthStep(ref reader);
			IFormatterResolver formatterResolver = options.Resolver;
			var length = reader.ReadMapHeader();
			// Members absent from the map keep their constructor defaults, and a repeated key
			// overwrites the earlier value.
			var ____result = new global::CoreWebApi.Sync.SyncIssueControllerDTO();
		
			for (int i = 0; i < length; i++) {
				// The key comes back as raw bytes, so every comparison below works on bytes rather
				// than on strings.
				var stringKey = MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
				switch (stringKey.Length) {
					default:
					FAIL:
						reader.Skip();
						continue;
					case 2:
						if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25673uL) {
							goto FAIL;
						}
						____result.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
						continue;
					case 7:
						// IssueId is the only seven-length member in this DTO, so one chunk
						// comparison checks the whole key.
						if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 28228197782090569uL) {
							goto FAIL;
						}
						____result.IssueId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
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
						// CreatedByUserId and CreatedByTeamId share this length and this first
						// chunk; the next GetKey result tells them apart.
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
						// TeamId is the only six-length key, so a single GetKey comparison accepts
						// or rejects it.
						if(MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 110266530489684uL) {
							goto FAIL;
						}
						____result.TeamId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
						continue;
				}
			}
		
			// Restores the depth raised by DepthStep before handing back the object.
			reader.Depth--;
			return ____result;
		}
		#pragma warning restore CS0183
	}
}

#pragma warning restore 219
