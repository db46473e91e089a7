/*
 * Picks, from manifests or from objects that each carry one, the entry whose model version is
 * closest to a requested model version, breaking ties by the highest printout version.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
	public static class ManifestCollectionExtender
	{
		public static PrintoutManifest TryFindBestPrintoutForModel(this IEnumerable<PrintoutManifest> collection, SignificantVersion modelVersion)
		{
			return TryFindBestPrintoutForModel(collection, x => x, modelVersion);
		}

		/// <summary>
		/// Groups elements by the level VersionDifferenceLevel returns, drops the group keyed
		/// int.MaxValue, takes the lowest-keyed remaining group and returns its member with the
		/// greatest PrintoutVersion. Returns null when no group remains, including for an empty
		/// collection.
		/// </summary>
		public static TContainer TryFindBestPrintoutForModel<TContainer>(this IEnumerable<TContainer> collection, Func<TContainer, PrintoutManifest> getFunction, SignificantVersion modelVersion)
			where TContainer : class
		{
			if (collection == null)
				throw new ArgumentNullException(nameof(collection));
			if (getFunction == null)
				throw new ArgumentNullException(nameof(getFunction));

			// Do runs its checks as GroupBy enumerates the whole source, so a null element or a
			// null manifest throws during grouping, before any group is chosen.
			var grouped = collection
				.Do(x =>
				{
					if (x == null)
						throw new ArgumentException("Collection contains null element");
					if (getFunction(x) == null)
						throw new InvalidOperationException("Function returned null for collection element");
				})
				.GroupBy(x => PrintoutModelVersionsComparer.VersionDifferenceLevel(modelVersion, getFunction(x).ModelVersion))		// make groups dependent on difference level
				.Where(x => x.Key < int.MaxValue)												// not checking incompatible with equals level
				.OrderBy(x => x.Key)															// order by level
				.FirstOrDefault();															// take first = less difference level

			if (grouped == null)
				return null;																// nothing found

			return grouped
				.OrderByDescending(x => getFunction(x).PrintoutVersion)						// order all by descending printoutVersion
				.FirstOrDefault();
		}

		/// <summary>
		/// Runs the action on each item just before yielding it; being an iterator, even the
		/// argument checks run only when enumeration starts.
		/// </summary>
		public static IEnumerable<T> Do<T>(this IEnumerable<T> collection, Action<T> action)
		{
			if (collection == null)
				throw new ArgumentNullException(nameof(collection));
			if (action == null)
				throw new ArgumentNullException(nameof(action));

			foreach (T item in collection)
			{
				action(item);

				yield return item;
			}
		}
	}
}
