/*
 * UniverseFactory builds ISimUniverse instances, either from the plugin class descriptions in a
 * SimProcessInfo or from generic type arguments, and gives each one a scheduler. ConfigureUniverse
 * then copies the host process's logger and its stopped or done state onto the result. Every path
 * returns null when creation fails or when the created object is not an ISimUniverse. Errors are
 * logged to the process logger; when there is no logger, only the SimProcessInfo path throws.
 */
using System;
using System.Linq;
using DranoNo.Analysis;
using RenvoDor.Platform;
using DranoNo.Simulation;
using RenvoDor.Model;

namespace DranoNo.Simulation
{
	public static class UniverseFactory
	{
		// Construct from ClassInfo
		public static ISimUniverse ConstructUniverse(IAnalysisProcess process, SimProcessInfo processInfo)
		{
			ISimUniverse instance = null;
			
			// If processInfo or its Universe description is missing, null is returned and nothing
			// is logged.
			if ((processInfo != null) && (processInfo.Universe != null))
			{
				try
				{
					instance = PluginManager.CreateInstance(processInfo.Universe) as ISimUniverse;
					
					if (processInfo.Scheduler != null)
					{
						// A scheduler that cannot be cast to IBehaviorScheduler is skipped, and
						// the universe keeps whatever scheduler it already had.
						IBehaviorScheduler scheduler = PluginManager.CreateInstance(processInfo.Scheduler) as IBehaviorScheduler;
						if (scheduler != null && instance != null)
							instance.Scheduler = scheduler;
					}
					
					if (instance != null)
					{
						instance.HostProcess = process; 
						
						if (processInfo.Settings != null)		// If there are any settings provided, transfer them to the universe
							instance.AddSettings(processInfo.Settings);

						// ConfigureUniverse runs last, after the scheduler, host process and
						// settings have been set.
						ConfigureUniverse(process, instance);
					}
				}
				catch (Exception ex)
				{
					// Without a logger, the exception is rethrown as an InvalidOperationException
					// whose message is only the stack trace.
					if ((process != null) && process.Logger != null)
						process.Logger.LogError("Error", ex.Message + "\r\n" + ex.StackTrace, null);
					else
						throw new InvalidOperationException(ex.StackTrace);
				}
			}
			
			return instance;
		}
		
		// Construct a Default Universe
		public static ISimUniverse ConstructUniverse(IAnalysisProcess process)
		{
			return ConstructUniverse<Universe>(process);
		}
		
		public static ISimUniverse ConstructUniverse<UniverseType>(IAnalysisProcess process)
		{
			ISimUniverse universe = null;

			try
			{
				UniverseType instance = Activator.CreateInstance<UniverseType>();
				universe = instance as ISimUniverse;
				
				// A default BehaviorScheduler is supplied only when the new universe has none.
				if (universe != null && universe.Scheduler == null)
					universe.Scheduler = new BehaviorScheduler();
				
				// If UniverseType is not an ISimUniverse, universe is null here, ConfigureUniverse
				// does nothing, and null is returned.
				ConfigureUniverse(process, universe);
			}
			catch (Exception ex)
			{
				if (process.Logger != null)
					process.Logger.LogError("Universe Creation", ex.Message, null);
			}
			
			return universe;
		}

		public static ISimUniverse ConstructUniverse<UniverseType, SchedulerType>(IAnalysisProcess process)
		{
			ISimUniverse universe = null;
			
			try
			{
				UniverseType universeInstance = Activator.CreateInstance<UniverseType>();
				SchedulerType schedulerInstance = Activator.CreateInstance<SchedulerType>();
				
				universe = universeInstance as ISimUniverse;
				IBehaviorScheduler scheduler = schedulerInstance as IBehaviorScheduler;
				
				if ((scheduler != null) && (universe != null))
					universe.Scheduler = scheduler;
					
				ConfigureUniverse(process, universe);
			}
			catch
			{
				// The universe is cast only after both instances exist, so a failure while
				// creating the scheduler also returns null.
				if (process.Logger != null)
					process.Logger.LogError("Universe Creation", "Count not create a universe of type " + typeof(UniverseType).Name, null);
				
			}
			return universe;
		}

		// Update the universe with setting from the hosting process
		static void ConfigureUniverse(IAnalysisProcess process, ISimUniverse universe)
		{
			// A non-null process is expected; a stopped process stops the universe, and a done
			// process marks it done.
			if (universe != null)
			{
				universe.Logger = process.Logger;
				if (process.IsStopped)
					universe.Stop();
				if (process.Done)
					universe.Done = true;
			}
		}
	}
}
