/*
 * Contracts for driving a camera through OSC calls. IOSCController reads the camera's info, state
 * and options, sets options, starts a picture and fetches a command's status by an execution id
 * string. A status reports a command name and state, and may be refined into an in-progress status
 * with progress or a photo result with a file URI.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace ApplicationService.Media.ExternalCamera.OSC
{
	public interface IOSCController
	{
		Task<ICameraInfo> GetCameraInfoAsync();
		Task<ICameraState> GetCameraStateAsync();
		Task<IImmutableCameraOptions> GetCameraOptionsAsync();
		Task SetCameraOptionsAsync(ICameraOptions cameraOptions);
		Task<string> TakePictureAsync();
		Task<ICommandStatus> GetCommandStatusAsync(string executionId);
	}

	public interface ICameraInfo
	{
		string Manufacturer { get; }
		string Model { get; }
		string SerialNumber { get; }
		bool HasGPS { get; }
		bool HasGyro { get; }
		IEnumerable<string> APIs { get; }
		IEnumerable<int> APILevels { get; }
	}

	public interface ICameraState
	{
		double BatteryLevel { get; }
		Uri StorageUri { get; }
		IDictionary<string, object> VendorSpecifics { get; }
	}

	/// <summary>
	/// Read-only values reported by the camera, including the stitching modes it supports and the
	/// one currently in use.
	/// </summary>
	public interface IImmutableCameraOptions
	{
		long TotalSpace { get; }
		long RemainingSpace { get; }
		IEnumerable<PhotoStitching> PhotoStitchingSupport { get; }
		PhotoStitching CurrentPhotoStitching { get; }
	}

	/// <summary>
	/// The subset of options that SetCameraOptionsAsync sends to the camera.
	/// </summary>
	public interface ICameraOptions
	{
		CaptureMode CaptureMode { get; }
		PhotoStitching PhotoStitching { get; }
	}

	public enum CaptureMode
	{
		Image,
		Video
	}

	public enum PhotoStitching
	{
		/// <summary>
		/// Used to add unsupported stitching value. Not intended for usage by apps
		/// </summary>
		Unknown,

		/// <summary>
		/// Photos were captured, but not stitched
		/// </summary>
		None,

		/// <summary>
		/// On-device stitching (by the camera itself)
		/// </summary>
		OnDevice
	}

	public interface ICommandStatus
	{
		string CommandName { get; }
		CommandState State { get; }
	}

	public interface IPhotoResultCommandStatus : ICommandStatus
	{
		Uri FileUri { get; }
	}

	public interface IInProgessCommandStatus : ICommandStatus
	{
		double Progress { get; }
	}

	public enum CommandState
	{
		InProgress,
		Done,
		Error
	}
}
