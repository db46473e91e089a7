/*
 * Reads and writes technician surveys in SQL Server through Dapper. It loads a localized survey
 * with its questions and predefined answers, and saves a technician's answers in one transaction.
 * It also lists the responses still to be uploaded and marks them as uploaded afterwards. The
 * remaining methods maintain surveys, questions, answers and their localizations by code, through
 * stored procedures or join-based deletes. Every method creates its own connection with
 * CreateConnection and disposes it before returning, so no connection or transaction state is
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Castle.Core.Logging;
using Dapper;
using BELDAVIK.EVNOVIK.Features.TechSurvey.Entities;
using VALTEMEX.Data.Core;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey
{
    public class TechSurveyRepository : ITechSurveyRepository
    {
        /// <summary>
        /// Supplies the connection string. It is read again each time a connection is created.
        /// </summary>
        private readonly IDataConfigurationReader _dataConfigurationReader;
        /// <summary>
        /// The field initializer runs before the constructor body, so ServiceLocator.Current must
        /// already be set up when the repository is constructed.
        /// </summary>
        private readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();

        public TechSurveyRepository(IDataConfigurationReader dataConfigurationReader)
        {
	        // Fails fast on a missing reader instead of failing later inside CreateConnection.
	        if (dataConfigurationReader == null)
	        {
				throw new ArgumentNullException("dataConfigurationReader");
	        }
	        _dataConfigurationReader = dataConfigurationReader;
        }


		/// <summary>
		/// Gets the tech survey details based on survey Id and language
		/// </summary>
		/// <param name="surveyId">The survey Id.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns></returns>
		public Entities.Survey GetTechSurveyDetails(long surveyId, string languageCode)
		{
			// Dapper opens the closed connection for the query and closes it again, so there is no
			// explicit Open here.
			using (SqlConnection connection = CreateConnection())
			{
				// Maps the first Survey object seen for each id to the one object that is
				// returned. Dapper builds a new Survey for every row.
				var surveyDictionary = new Dictionary<long, Survey>();
				// Collects one Question per QuestionId across all rows. Each answer is attached to
				// the stored question, not to the per-row copy.
				var questionDictionary = new Dictionary<long, Question>();
				// The query returns one row per survey/question/answer combination in the
				// requested language, and Dapper uses the splitOn columns to hand each row to the
				// lambda as three objects. With inner joins, an inactive survey, a missing
				// localization, or a survey with no questions or answers yields no rows at all.
				// For example, 2 questions with 2 answers each give 4 rows and 4 calls, leaving 1
				// survey and 2 questions holding 2 answers each.
				var survey = connection.Query<Survey, Question, PredefinedAnswer, Survey>("select s.SurveyId, s.Code 'SurveyCode', s.IsActive, sl.Description, sq.QuestionId,  sq.SurveyId, sq.Code, sqloc.Description,\r\n\t\t        spa.PredefAnswearId, spa.Code, spa.QuestionID, spal.Description from EVNOVIK_Survey s \r\n                inner join EVNOVIK_SurveyQuestion sq on s.SurveyId = sq.SurveyId\r\n\t\t\t\tinner join EVNOVIK_SurveyPredefinedAnswear spa on sq.QuestionID = spa.QuestionId\r\n                inner join EVNOVIK_SurveyLocalization sl on s.SurveyId = sl.SurveyId\r\n                inner join Language l on sl.LanguageId = l.LanguageId\r\n\t\t\t\tinner join EVNOVIK_SurveyQuestionLocalization sqloc on sq.QuestionId = sqloc.QuestionId and sqloc.LanguageId = l.LanguageID\r\n\t\t\t\tinner join EVNOVIK_SurveyPredefinedAnswearLocalization spal on spa.PreDefAnswearId = spal.PreDefAnswearId\r\n\t\t\t\tand spal.LanguageId = l.LanguageID WHERE l.ThreeLetterLanguageCode = @languageCode\r\n                and s.SurveyId = @surveyId\r\n                and s.IsActive = 1",
				(rowSurvey, q, pa) =>
				{
					// Only the Survey stored in surveyDictionary keeps its list. Questions are
					// added to that list once, after the query.
					if (rowSurvey.Questions == null)
					{
						rowSurvey.Questions = new List<Question>();
					}

					Survey surveyEntry;

					// Later rows for the same survey get the first Survey instance, so every row
					// returns the same object.
					if (!surveyDictionary.TryGetValue(rowSurvey.SurveyId, out surveyEntry))
					{
						surveyDictionary.Add(rowSurvey.SurveyId, surveyEntry = rowSurvey);
					}

					Question questionEntry;
					// Keeps the first Question for an id. Later rows for that question only
					// contribute their answer.
					if (!questionDictionary.TryGetValue(q.QuestionId, out questionEntry))
					{
						questionDictionary.Add(q.QuestionId, questionEntry = q);
					}

					// The answer is added to the stored question only if no answer with the same
					// PreDefAnswearId is there yet. PredefinedAnswers is not created here, so it
					// must already be non-null.
					if (questionDictionary.ContainsKey(pa.QuestionId) && questionDictionary[pa.QuestionId].PredefinedAnswers.Count(x => x.PreDefAnswearId == pa.PreDefAnswearId) == 0)
					{
						questionDictionary[pa.QuestionId].PredefinedAnswers.Add(pa);
					}

					// Every row yields the same Survey, so FirstOrDefault below picks that one
					// object.
					return surveyEntry;
				},
				new { languageCode, surveyId },
				splitOn: "SurveyId, QuestionId, PredefAnswearId").FirstOrDefault();

				// With no rows, survey is null and the method returns null. Otherwise each
				// collected question is attached exactly once.
				survey?.Questions.AddRange(questionDictionary.Select(x => x.Value));
				return survey;
			}
		}


		/// <summary>
		/// Saves the tech response.
		/// </summary>
		/// <param name="techResponse">The tech response.</param>
		public void SaveTechResponse(TechResponse techResponse)
		{
			using (SqlConnection connection = CreateConnection())
			{
				// BeginTransaction needs an open connection, unlike the Dapper calls that open it
				// themselves.
				connection.Open();

				using (var transaction = connection.BeginTransaction())
				{
					try
					{
						 // OUTPUT INSERTED returns the new ResponseId. QuerySingle throws unless
						 // exactly one row comes back, and that throw is handled by the catch
						 // below.
						 var generatedResponseId = connection.QuerySingle<int>(@"INSERT INTO EVNOVIK_SurveyResponse (SurveyId, TechnicianNumber, CSAAssignmentIdentifier, SalesOrgCode) 
                    OUTPUT INSERTED.ResponseId
                    values (@SurveyId, @TechNumber, @CSAAssignmentIdentifier, @SalesOrgCode)", new
						{
							techResponse.SurveyId,
							techResponse.TechNumber,
							techResponse.CSAAssignmentIdentifier,
							techResponse.SalesOrgCode
						}, transaction);

						// Each answer row is linked to the generated ResponseId and runs in the
						// same transaction, so either the header and all answers persist or none
						// do.
						foreach (var techResponseAnswear in techResponse.Responses)
						{
							connection.Execute("INSERT INTO EVNOVIK_SurveyResponseAnswear(ResponseId, PreDefAnswearId, QuestionId) VALUES (@ResponseId, @PreDefAnswearId, @QuestionId)", new
							{
								ResponseId = generatedResponseId,
								techResponseAnswear.PreDefAnswearId,
								techResponseAnswear.QuestionId
							}
							, transaction);
						}
						// Nothing is visible to other connections until this commit.
						transaction.Commit();
					}
					catch (Exception ex)
					{
						// Any failure, including a null Responses list, is logged with the survey
						// id. The transaction is then rolled back and the exception rethrown to
						// the caller.
						_logger.Error(
							$"Error when saving technician response for survey: {techResponse.SurveyId}", ex);
						transaction.Rollback();
						throw;
					}
				}
			}
		}


		/// <summary>
		/// Sets the flag that tech response is uploaded
		/// </summary>
		/// <param name="techResponse">The tech response.</param>
		public void UpdateTechResponseAfterUpload(TechResponse techResponse)
		{
			using (SqlConnection connection = CreateConnection())
			{
				// Marks the response as uploaded, so GetTechResponesToSync no longer returns it.
				// An unknown ResponseId updates nothing.
				connection.ExecuteReader("UPDATE EVNOVIK_SurveyResponse SET IsUploaded = 1 where ResponseId = @ResponseId", new
				{
					techResponse.ResponseId
				});
			}
		}


	   /// <summary>
	   /// Gets the active tech survey ids.
	   /// </summary>
	   /// <returns></returns>
	   public List<long> GetActiveTechSurveyIds()
		{
			using (SqlConnection connection = CreateConnection())
			{
				// Returns the ids of all surveys with IsActive = 1, or an empty list if there are
				// none.
				return connection.Query<long>("select s.SurveyId from EVNOVIK_Survey s where s.IsActive = 1;").ToList();
			}
		}


		/// <summary>
		/// Returns responses not yet uploaded. The inner join drops any response whose assignment
		/// row is missing or has a null AssignmentXml. The survey code is returned under the alias
		/// Survey.
		/// </summary>
		public List<TechResponse> GetTechResponesToSync()
		{
			using (SqlConnection connection = CreateConnection())
			{
				return connection.Query<TechResponse>(@"select sp.ResponseId, s.SurveyId, TechnicianNumber, sp.CSAAssignmentIdentifier, IsUploaded, AnswearedAt, s.Code as 'Survey', SalesOrgCode from EVNOVIK_SurveyResponse sp 
            inner join EVNOVIK_Survey s on sp.SurveyId = s.SurveyId inner join EVNOVIK_Assignment a on sp.CSAAssignmentIdentifier = a.CSAAssignmentIdentifier
			where IsUploaded = 0 and a.AssignmentXml is not null").ToList();
			}
		}


		/// <summary>
		/// Despite the parameter name, this takes a ResponseId. It returns the question code and
		/// answer code of every answer saved under that response.
		/// </summary>
		public List<TechResponseAnswear> GetTechnicianAnswearsForSurvey(long surveyResponseId)
		{
			using (SqlConnection connection = CreateConnection())
			{
				return connection.Query<TechResponseAnswear>(@"select sq.Code 'Question', spa.Code 'Answear' from EVNOVIK_SurveyResponseAnswear sra
                inner join EVNOVIK_SurveyQuestion sq on sra.QuestionId = sq.QuestionId inner join EVNOVIK_SurveyPredefinedAnswear spa
                on sra.PreDefAnswearId = spa.PreDefAnswearId where sra.ResponseId = @responseId;", new
				{
					responseId = surveyResponseId
				}).ToList();
			}
		}


		/// <summary>
		/// Passes the language, description and answer code to the stored procedure and returns the
		/// first column of its first result row as a long.
		/// </summary>
		public long AddUpdatePredefAnswearLoc(string languageCode, string description, string predefAnswearCode)
		{
			using (var connection = CreateConnection())
			{
				return
					connection.ExecuteScalar<long>("AddUpdateTechSurveyPredefAnswearLocalization", new
					{
						languageCode,
						description,
						PreDefAnswearCode = predefAnswearCode
					}, null, null, CommandType.StoredProcedure);
			}
		}


		/// <summary>
		/// Deletes the answer localization for one three-letter language code and answer code. It
		/// returns the number of rows deleted, which is 0 when nothing matches.
		/// </summary>
		public int DeletePreDefAnswearLoc(string languageCode, string predefAnswearCode)
		{
			using (var connection = CreateConnection())
			{
				return connection.Execute(@"DELETE spal FROM EVNOVIK_SurveyPredefinedAnswearLocalization spal inner join Language l
            on spal.LanguageId = l.LanguageId inner join EVNOVIK_SurveyPredefinedAnswear spa on
            spal.PredefAnswearId = spa.PreDefAnswearId where l.ThreeLetterLanguageCode = @LanguageCode
            and spa.Code = @PreDefCode", new
				{
					LanguageCode = languageCode,
					PreDefCode = predefAnswearCode
				});
			}
		}


		/// <summary>
		/// One stored procedure serves add, update and delete. The delete flag defaults to false,
		/// so a plain call never requests deletion.
		/// </summary>
		public void AddUpdateDeletePreDefAnswear(string code, string questionCode, bool delete = false)
		{
			using (var connection = CreateConnection())
			{
				connection.Execute("AddUpdateTechSurveyPredefAnswear", new
				{
					Code = code,
					QuestionCode = questionCode,
					Delete = delete
				}, null, null, CommandType.StoredProcedure);
			}
		}


		/// <summary>
		/// Same pattern for questions: the question code, its survey code and the delete flag go to
		/// one stored procedure.
		/// </summary>
		public void AddUpdateDeleteQuestion(string code, string surveyCode, bool delete = false)
		{
			using (var connection = CreateConnection())
			{
				connection.Execute("AddUpdateDeleteTechSurveyQuestion",
					new
					{
						Code = code,
						SurveyCode = surveyCode,
						Delete = delete
					},
					null, null, CommandType.StoredProcedure);
			}
		}


		/// <summary>
		/// Returns the scalar selected by the question localization procedure, converted to long.
		/// </summary>
		public long AddUpdateQuestionLoc(string languageCode, string description, string questionCode)
		{
			using (var connection = CreateConnection())
			{
				return
					connection.ExecuteScalar<long>("AddUpdateTechSurveyQuestionLocalization",
					new
					{
						LanguageCode = languageCode,
						Description = description,
						QuestionCode = questionCode
					}, null, null, CommandType.StoredProcedure);
			}
		}


		/// <summary>
		/// Removes the question localization for the language and question code and returns the row
		/// count.
		/// </summary>
		public int DeleteQuestionLoc(string languageCode, string questionCode)
		{
			using (var connection = CreateConnection())
			{
				return connection.Execute(@"DELETE sqloc FROM EVNOVIK_SurveyQuestionLocalization sqloc inner join Language l
            on sqloc.LanguageId = l.LanguageId inner join EVNOVIK_SurveyQuestion sq on
            sqloc.QuestionId = sq.QuestionId where l.ThreeLetterLanguageCode = @LanguageCode
            and sq.Code = @QuestionCode", new
				{
					LanguageCode = languageCode,
					QuestionCode = questionCode
				});
			}
		}


		/// <summary>
		/// Returns the scalar selected by the survey localization procedure, converted to long.
		/// </summary>
		public long AddUpdateSurveyLoc(string languageCode, string description, string surveyCode)
		{
			using (var connection = CreateConnection())
			{
				return
					connection.ExecuteScalar<long>("AddUpdateTechSurveyLocalization",
						new
						{
							LanguageCode = languageCode,
							Description = description,
							SurveyCode = surveyCode
						}, null, null, CommandType.StoredProcedure);
			}
		}


		/// <summary>
		/// Removes the survey localization for the language and survey code and returns the row
		/// count.
		/// </summary>
		public int DeleteSurveyLoc(string languageCode, string surveyCode)
		{
			using (var connection = CreateConnection())
			{
				return connection.Execute(@"DELETE sl FROM EVNOVIK_SurveyLocalization sl inner join Language l
            on sl.LanguageId = l.LanguageId inner join EVNOVIK_Survey s on
            sl.SurveyId= s.SurveyId where l.ThreeLetterLanguageCode = @LanguageCode
            and s.Code = @SurveyCode", new
				{
					LanguageCode = languageCode,
					SurveyCode = surveyCode
				});
			}
		}


		/// <summary>
		/// Sends the survey code, active flag and delete flag to one stored procedure.
		/// </summary>
		public void AddUpdateDeleteTechSurvey(string surveyCode, bool isActive, bool delete = false)
		{
			using (var connection = CreateConnection())
			{
				connection.Execute("AddUpdateDeleteTechSurvey", new
				{
					SurveyCode = surveyCode,
					IsActive = isActive,
					Delete = delete
				}, null, null, CommandType.StoredProcedure);
			}
		}


		/// <summary>
		/// Moves every response recorded under the blank assignment identifier to the non-blank
		/// identifier and sales org.
		/// </summary>
		public void MatchSurveyToNonBlankAssignment(string blankAssignmentIdentifier, string nonBlakAssignmentIdentier,
			string nonBlankSalesOrg)
		{
			using (var connection = CreateConnection())
			{
				// All matching rows are updated, not just one. If no response uses the blank
				// identifier, nothing changes.
				connection.Execute(
					"update EVNOVIK_SurveyResponse set CSAAssignmentIdentifier=@nonBlakAssignmentIdentier, SalesOrgCode=@nonBlankSalesOrg where CSAAssignmentIdentifier = @blankAssignmentIdentifier",
					new
					{
						blankAssignmentIdentifier,
						nonBlankSalesOrg,
						nonBlakAssignmentIdentier
					}, null, null, CommandType.Text);
			}
		}


		/// <summary>
		/// Creates the connection.
		/// </summary>
		/// <returns></returns>
	    private SqlConnection CreateConnection()
		{
			// Returns a new, unopened connection. The caller owns it and disposes it.
			return new SqlConnection(_dataConfigurationReader.GetConfiguration().ConnectionString);
		}
	}
}
