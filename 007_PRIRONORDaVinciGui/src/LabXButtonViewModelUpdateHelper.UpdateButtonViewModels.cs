using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Gui
{
	internal static partial class LabXButtonViewModelUpdateHelper
	{
		/// <summary>
		/// Syncs the view model list with the request: the view model at index i is reused when
		/// <paramref name="canReuse"/> accepts it for request element i, otherwise it is replaced
		/// by a new one from <paramref name="create"/>. Every kept or created view model is then
		/// updated with its request element. Surplus view models are removed; a null request
		/// empties the list.
		/// </summary>
		private static void UpdateButtonViewModels<TViewModel, TRequest>(
			IList<TViewModel> viewModels,
			TRequest[] request,
			Func<TRequest, int, TViewModel> create,
			Func<TViewModel, TRequest, bool> canReuse,
			Action<TViewModel, TRequest> update)
		{
			if (viewModels == null)
			{
				throw new ArgumentNullException(nameof(viewModels));
			}

			int count = request == null ? 0 : request.Length;

			for (int i = 0; i < count; i++)
			{
				TRequest element = request[i];
				TViewModel viewModel;

				if (i < viewModels.Count && canReuse(viewModels[i], element))
				{
					viewModel = viewModels[i];
				}
				else
				{
					viewModel = create(element, i);
					if (i < viewModels.Count)
					{
						viewModels[i] = viewModel;
					}
					else
					{
						viewModels.Add(viewModel);
					}
				}

				update(viewModel, element);
			}

			while (viewModels.Count > count)
			{
				viewModels.RemoveAt(viewModels.Count - 1);
			}
		}
	}
}
