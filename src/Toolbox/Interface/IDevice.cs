/*
 * Declares a platform abstraction that exposes read-only device, app and screen facts and a
 * DeviceToken. It also provides two actions, opening a URL with a bool result and showing a toast,
 * plus an event whose payload is FCMCloudMessage.
 */
using PelbeNia.Models;
using System;

namespace Toolbox.Interface
{
    public interface IDevice
    {
        string Identifier { get; }
        string VersionCode { get; }
        string VersionName { get; }
        string Version { get; }
        string Model { get; }
        string PackageName { get; }
        string AppName { get; }
        bool IsRoot { get; }
        string OSVersion { get; }
        string Language { get; }

        /// <summary>
        /// 製造商
        /// </summary>
        string Manufacturer { get; }

        /// <summary>
        /// IP位置
        /// </summary>
        string IP { get; }

        /// <summary>
        /// 螢幕寬度
        /// </summary>
        double Width { get; }

        /// <summary>
        /// 螢幕高度
        /// </summary>
        double Height { get; }

        /// <summary>
        /// 螢幕倍率
        /// </summary>
        double FontScale { get; }

        string DeviceToken { get; }

        bool OpenUrl(string url);
        void ToastMessage(string message);

        /// <summary>
        /// Handlers receive FCMCloudMessage as the event argument. The implementing object keeps a
        /// reference to each subscribed handler until that handler is removed with -=.
        /// </summary>
        event EventHandler<FCMCloudMessage> Notification;
    }
}
