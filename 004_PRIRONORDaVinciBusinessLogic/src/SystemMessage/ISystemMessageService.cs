/*
 * Holds the current system messages: Add and Remove change the collection, the enumerable exposes
 * it, and a flag switches sound playback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    public interface ISystemMessageService : INotifyPropertyChanged, IDisposable
    {
        void Add(SystemMessage systemMessage);

        void Remove(SystemMessage systemMessage);

        IEnumerable<SystemMessage> SystemMessages { get; }

        bool IsPlaySoundEnabled { get; set; }
    }
}
