/*
 * Event arguments that carry a TechResponse to handlers.
 */
using System;
using BELDAVIK.EVNOVIK.Features.TechSurvey.Entities;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey.ViewModels
{
	public class SurveyFinishedEventArgs : EventArgs
	{
		public TechResponse TechResponse { get; set; }
	}
}
