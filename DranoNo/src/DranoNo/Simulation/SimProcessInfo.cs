/*
 * Builds the class names a simulation process uses to make its process, world, universe and
 * scheduler, plus its document factories and key/value settings. Defaults are always set first;
 * the serialized constructor then replaces only the sections that are present. World factories are
 * loaded together, and the default factory is added whenever none of them sets both registration
 * flags.
 */
using System;
using System.Collections.Generic;
using DranoNo.Analysis;
using RenvoDor.Platform;
using PlatformSerialization = RenvoDor.Platform.Serialization;

namespace DranoNo.Simulation
{
  /// <summary>
  /// Class metadata for the process, world, universe and scheduler, plus the document factories and
  /// string settings. Each value falls back to the DranoNo.Simulation defaults.
  /// </summary>
  public sealed class SimProcessInfo : AnalysisProcessInfo, ISimProcessInfo
  {
    /// <summary>
    /// Nothing is loaded, so every class is the default and the default factory is the only
    /// factory.
    /// </summary>
    public SimProcessInfo()
    {
      mFactories = new List<IRenvoDorFactoryInfo>();
      mSettings = new Dictionary<string, string>();

      InitDefaultClasses();
      InitDefaultFactory();
    }

    /// <summary>
    /// Defaults come first, so any section left null in simInfo keeps its default class.
    /// </summary>
    public SimProcessInfo(PlatformSerialization.SimProcessInfo simInfo) : base(simInfo)
    {
      mFactories = new List<IRenvoDorFactoryInfo>();
      mSettings = new Dictionary<string, string>();

      InitDefaultClasses();
      if (simInfo != null)
      {
        if (simInfo.@class != null)
          Process = new ClassInfo(simInfo.@class.path, simInfo.@class.assembly, simInfo.@class.@namespace, simInfo.@class.@class);

        // This runs even when simInfo.world is null, which still leaves the default factory in
        // place.
        InitWorldInfo(simInfo.world);

        if (simInfo.universe != null)
          mUniverseInfo = new ClassInfo(simInfo.universe.path, simInfo.universe.assembly, simInfo.universe.@namespace, simInfo.universe.@class);

        if (simInfo.scheduler != null)
          mSchedulerInfo = new ClassInfo(simInfo.scheduler.path, simInfo.scheduler.assembly, simInfo.scheduler.@namespace, simInfo.scheduler.@class);

        if (simInfo.settings != null)
        {
          foreach (var setting in simInfo.settings)
          {
            // A key that appears twice in the serialized settings makes Dictionary.Add throw
            // ArgumentException; AddSetting overwrites instead.
            mSettings.Add(setting.key, setting.value);
          }
        }
      }
      else
      {
        InitDefaultFactory();
      }
    }

    private void InitWorldInfo(PlatformSerialization.World world)
    {
      bool hasRegisterDocFactory = false;

      if (world != null)
      {
        if (world.@class != null)
          mWorldInfo = new ClassInfo(world.@class.path, world.@class.assembly, world.@class.@namespace, world.@class.@class);

        if (world.factories != null)
        {
          mFactories.Clear();
          foreach (var factory in world.factories)
          {
            mFactories.Add(new RenvoDorFactoryInfo(factory.path, factory.assembly, factory.@namespace, factory.@class, factory.registerDoc, factory.registerProperties));
            if (factory.registerDoc && factory.registerProperties)
              hasRegisterDocFactory = true;
          }
        }
      }

      // The default is appended, not swapped in: two loaded factories without both flags set end
      // up as three entries.
      if (!hasRegisterDocFactory || mFactories.Count == 0)
        InitDefaultFactory();
    }

    private void InitDefaultClasses()
    {
      mWorldInfo = new ClassInfo(String.Empty, "DranoNo", "DranoNo.Simulation", "World");

      mUniverseInfo = new ClassInfo(String.Empty, "DranoNo", "DranoNo.Simulation", "Universe");

      mSchedulerInfo = new ClassInfo(String.Empty, "DranoNo", "DranoNo.Simulation", "BehaviorScheduler");

      Process = new ClassInfo(String.Empty, "DranoNo", "DranoNo.Simulation", "ModelSimProcess");
    }

    private void InitDefaultFactory()
    {
      // Both flags are true, so this default alone satisfies the check in InitWorldInfo.
      var factory = new RenvoDorFactoryInfo("DranoNo", "DranoNo.Documents", "BrixDocFactory", true, true);
      mFactories.Add(factory);
    }

    #region ISimProcessInfo Members

    /// <summary>
    /// Inserts a new key or overwrites an existing one, so the last value given wins.
    /// </summary>
    public void AddSetting(string key, string value)
    {
      if (!mSettings.ContainsKey(key))
        mSettings.Add(key, value);
      else
        mSettings[key] = value;
    }

    public IClassInfo World
    {
      get { return mWorldInfo; }
    }

    public System.Collections.Generic.ICollection<IRenvoDorFactoryInfo> Factories
    {
      // Callers get a read-only wrapper over the live list, so they cannot add factories but still
      // see later changes.
      get { return mFactories.AsReadOnly(); }
    }

    public IClassInfo Universe
    {
      get { return mUniverseInfo; }
    }

    public IClassInfo Scheduler
    {
      get { return mSchedulerInfo; }
    }

    public IClassInfo SimProcess
    {
      get { return Process; }
    }

    public IDictionary<string, string> Settings
    {
      // Unlike Factories, this hands out the live dictionary, which callers can change.
      get { return mSettings; }
    }

    #endregion
    IClassInfo mWorldInfo;
    List<IRenvoDorFactoryInfo> mFactories;
    IClassInfo mUniverseInfo;
    IClassInfo mSchedulerInfo;
    Dictionary<string, string> mSettings;
  }
}
