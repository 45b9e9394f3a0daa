/*
 * Loads, builds, saves and runs stored programs through a workbook handle, and maps text tokens
 * onto rule, conversion, date, aggregate and column enums. The build paths clear engine state,
 * fetch a program by name, ask the user to confirm a code reset and continue only on "OK", rebuild
 * through AeVK1k, and save only when the result has function lines. The run-all path runs each
 * stored program, then each check, stops at the first error and prefixes it with context. Parented
 * commands check a Class.Method annotation and return either code lines or one error line. Errors
 * travel as strings, with null meaning success.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace PririTia {
	public partial class CommandEngine {
		/// <summary>
		/// Workbook handle behind every load (Aeqw1xy), save (AeGx1z), listing and persistence call
		/// in these methods.
		/// </summary>
		internal WorkbookHandle AeJkqJ;


		/// <summary>
		/// Load a program object and refresh the view for it
		/// </summary>
		/// <param name="value">The program to load</param>
		internal void Ae0jy8yg(StoredQuery value) {
			// The program is stored first, then Function.Count>0 is passed as the flag, so a
			// program with no function lines gives false; a null Function list would throw here.
			this.AeJ3j8x6x = value;
			this.Aejz2g(AeJ3j8x6x.Function.Count>0);
			this.AekvXk.AeG3xy();
		}

		/// <summary>
		/// Clear resets Aexw6g1y, rebuilds the table dictionary, resets run state and empties
		/// Ae6jbjG. The build and run paths call it before loading each program, so nothing from
		/// the previous program carries over.
		/// </summary>
		internal void Clear() {
			this.Aexw6g1y = false;
			this.AejBxX();
			this.AeqWVj();
			this.Ae6jbjG.Clear();
		}

		/// <summary>
		/// Resets run state: Ae7q8wgj becomes null, the code list Ae0jBQ1z is emptied, and Ae8bb5y
		/// becomes -1, which Aeqxx8w reads as no chosen insert position.
		/// </summary>
		private void AeqWVj() {
			this.Ae7q8wgj = null;
			this.Ae0jBQ1z.Clear();
			this.Ae8bb5y = -1;
			
			this.AeY2xK(null);
			this.Ae8kBY();
		}

		/// <summary>
		/// The dictionary is emptied before Add, so Add cannot hit a duplicate key, and after this
		/// call it holds exactly one table entry.
		/// </summary>
		private void AejBxX() {
			this.Ae7xW7w0w.Clear();
			this.Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
		}

		/// <summary>
		/// Empties only Ae6jbjG and leaves tables and run state alone, unlike Clear.
		/// </summary>
		internal void AeJvGY() {
			this.Ae6jbjG.Clear();
		}

		// Simple commands

		/// <summary>
		/// Build and save the named program
		/// </summary>
		/// <param name="programName">Program name</param>
		/// <param name="cts">CancellationTokenSource</param>
		/// <returns>Error string or null if success</returns>
		internal async Task<string> AeQK6gq(string programName, CancellationTokenSource cts) {
			// Returns null at once if already cancelled; otherwise passes on the error string, or
			// null, from Ae0bxJ.
			if (cts.IsCancellationRequested) return null;
			string err = null;
			try {
				err = await Ae0bxJ(programName, cts);
			} finally {
			}
			return err;
		}

		/// <summary>
		/// Build and save the named program
		/// </summary>
		/// <param name="programName">Program name</param>
		/// <param name="cts">CancellationTokenSource</param>
		/// <returns>Error string or null if success</returns>
		private async Task<string> Ae0bxJ(string programName, CancellationTokenSource cts) {
			// A cancelled token gives null, the same value as success.
			if (cts.IsCancellationRequested) return null;
			string err = null;
			// A name listed in Ae7q6x8jK but not in AeQ6xjV is refused with g[250] before anything
			// is cleared or loaded; a name in both sets, or in neither, goes on.
			if (this.Ae7q6x8jK.Contains(programName) && !this.AeQ6xjV.Contains(programName)) {
				err = aeCore.g[250];
			} else {
				try {
					// Clearing first means the build starts from empty engine state, and it stays
					// cleared even if the user later declines.
					this.Clear();
					var program = this.AeJkqJ.Aeqw1xy(programName);
					
					// Works on a clone, so reading lines here leaves program.Function unchanged.
					List<string> functionLines = aeCore.Clone(program.Function);
					string functionName = programName;
					if (functionLines != null && functionLines.Count > 0) {
						// The trimmed last line minus a prefix of g[243]'s length gives the
						// function name; a line shorter than that prefix makes Substring throw,
						// and the catch below turns that into an error string.
						string lastLine = functionLines[functionLines.Count-1].Trim();
						if (!string.IsNullOrEmpty(lastLine)) functionName = lastLine.Substring(aeCore.g[243].Length);
						// A matching name keeps the loaded program for the rebuild; a different
						// name swaps in a new empty StoredQuery after confirmation. Any answer
						// other than "OK" returns null with no build or save.
						if (functionName == programName) {
							// ask to confirm reset of code
							string ok = await aeCore.AekvXk.Aeq9bVY(aeCore.g[247], cts);
							if (ok != "OK") return null;
						} else {
							// ask to confirm reset of code
							string ok = await aeCore.AekvXk.Aeq9bVY(aeCore.g[248], cts);
							if (ok != "OK") {
								return null;
							}
							program = new StoredQuery();
						}
					}
					// Build errors in Aevqy9z are returned, but the save below still runs when
					// function lines exist; for example, error text plus three function lines
					// gives both a returned error and a saved program.
					program = await this.AeVK1k(programName, program, AekQ4z1y: null, cts);
					if (!string.IsNullOrEmpty(program.Aevqy9z)) {
						err = program.Aevqy9z;
					}
					var functionList = program.Function;
					if (functionList != null && functionList.Count > 0) {
						// Shows a status message, then saves the built program under programName.
						this.AekvXk.AejkKZ(aeCore.g[228]);
						await this.AeJkqJ.AeGx1z(programName, program, cts);
					}
				} catch (Exception e) {
					// Any exception becomes g[249] plus its message and is not rethrown.
					err = aeCore.g[249] + e.Message;
				}
			}
			return err;
		}

		/// <summary>
		/// Build a program from a source program and save it under the source name
		/// </summary>
		/// <param name="programName">Program name</param>
		/// <param name="sourceName">Name of the program to load and save</param>
		/// <param name="cts">CancellationTokenSource</param>
		/// <returns>Error string or null if success</returns>
		private async Task<string> Ae7qxXg(string programName, string sourceName, CancellationTokenSource cts) {
			// Follows Ae0bxJ, but loads from sourceName and saves back under sourceName, while the
			// refusal check and the name comparison use programName.
			if (cts.IsCancellationRequested) return null;
			string err = null;
			if (this.Ae7q6x8jK.Contains(programName) && !this.AeQ6xjV.Contains(programName)) {
				err = aeCore.g[250];
			} else {
				try {
					this.Clear();
					var program = this.AeJkqJ.Aeqw1xy(sourceName);

					List<string> functionLines = aeCore.Clone(program.Function);
					string functionName = programName;
					if (functionLines != null && functionLines.Count > 0) {
						// Unlike Ae0bxJ, the last line is not trimmed, so trailing spaces stay
						// part of the compared name.
						string lastLine = functionLines[functionLines.Count-1];
						if (!string.IsNullOrEmpty(lastLine)) functionName = lastLine.Substring(aeCore.g[243].Length);
						if (functionName == programName) {
							// ask to confirm reset of code
							string ok = await aeCore.AekvXk.Aeq9bVY(aeCore.g[271], cts);
							if (ok != "OK") return null;
						} else {
							// ask to confirm reset of code
							string ok = await aeCore.AekvXk.Aeq9bVY(aeCore.g[272], cts);
							if (ok != "OK") {
								return null;
							}
							program = new StoredQuery();
						}
					}
					// The source name goes to AeVK1k, unlike the null passed by Ae0bxJ.
					var result = await this.AeVK1k(programName, program, sourceName, cts);
					if (!string.IsNullOrEmpty(result.Aevqy9z)) {
						err = result.Aevqy9z;
					}
					var functionList = result.Function;
					if (functionList != null && functionList.Count > 0) {
						// The status goes through aeCore.AekvXk, and the save goes under
						// sourceName.
						aeCore.AekvXk.AejkKZ(aeCore.g[228]);
						await this.AeJkqJ.AeGx1z(sourceName, result, cts);
					}
				} catch (Exception e) {
					// Exceptions here use g[273] as the prefix, so they can be told apart from
					// Ae0bxJ's g[249].
					err = aeCore.g[273] + e.Message;
				}
			}
			return err;
		}

		// Parented commands

		/// <summary>
		/// Run an external function or external operation with a single parameter
		/// </summary>
		/// <param name="programName">Name of external function or external operation</param>
		/// <param name="cts">CancellationTokenSource</param>
		/// <returns></returns>
		private async Task<string> Aeqxx8w(string programName, CancellationTokenSource cts) {
			if (cts.IsCancellationRequested) return null;
			string err = null;
			try {
				// Sets the flag that Clear resets to false.
				this.Aexw6g1y = true;
				// The program name g[274] forces the insert position back to -1 and calls Ae5qJW
				// before anything runs.
				if (programName == aeCore.g[274]) {
					this.Ae8bb5y = -1;
					this.Ae5qJW();
				}
				// With no insert position and existing code, one stored entry runs first: AejX
				// picks the index, and -1 falls back to the last entry, so with three entries the
				// index is 2.
				if (this.Ae8bb5y == -1 && this.Ae0jBQ1z.Count > 0) {
					int index = await this.AejX();
					if (index == -1) index = this.Ae0jBQ1z.Count - 1;
					err = await this.Aej1zj(index, cts);
					// A cancellation that produced no error is still reported as g[47].
					if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
					this.Ae5qJW();
				}
				if (string.IsNullOrEmpty(err)) {
					// Asks the parented-command path for code, passing no help text.
					var code = await this.Aej9vV2j(programName, null, cts);
					if (code != null && code.Count > 0) {
						string firstLine = code[0];
						if (!string.IsNullOrEmpty(firstLine)) {
							// A single line starting with '!' is an error from Aej9vV2j; it is
							// returned and the list emptied. Several lines led by '!' are treated
							// as code.
							if (firstLine.StartsWith(string.Concat('!')) && code.Count == 1) {
								err = firstLine;
								code.Clear();
							} else {
								// Drops a leading "FUNCTION " in any case before the prefix test,
								// so "function X" becomes "X".
								if (firstLine.StartsWith("FUNCTION ", StringComparison.OrdinalIgnoreCase)) {
									firstLine = firstLine.Substring("FUNCTION ".Length);
								}
								// A first line starting with g[275] forces insertion at position
								// 0.
								if (firstLine.StartsWith(aeCore.g[275])) {
									this.Ae8bb5y = 0;
								}
								int runIndex = this.Ae8bb5y;
								// Position -1 or one past the end appends and runs the new last
								// index; otherwise the code is inserted there and that index runs.
								// With 4 entries, position 1 inserts at 1, while position 7
								// appends at index 4.
								if (this.Ae8bb5y == -1 || this.Ae8bb5y >= this.Ae0jBQ1z.Count) {
									this.Ae0jBQ1z.Add(code);
									runIndex = this.Ae0jBQ1z.Count - 1;
								} else {
									this.Ae0jBQ1z.Insert(this.Ae8bb5y, code);
								}
								// The updated list is persisted and Ae6w8z8g awaited before
								// running, so the stored list already holds the new entry.
								await this.AeJkqJ.AeqQq8y(this.Ae7q8wgj, this.Ae0jBQ1z, cts);
								await this.AeJkqJ.Ae6w8z8g(cts);
								this.AeQ3q7wJ(this.Ae7q8wgj);
								err = await this.Aej1zj(runIndex, cts);
								if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
								// Passes g[276] when there was no error.
								this.Ae8qj3z7x(err ?? aeCore.g[276]);
							}
						}
					} else {
						// A null or empty code list is reported as g[47].
						err = aeCore.g[47];
						this.Ae5qJW();
					}
				}
			} catch (Exception e) {
				// Exceptions become g[277] plus the message.
				err = aeCore.g[277] + e.Message;
			}
			return err;
		}

		/// <summary>
		/// Run all stored programs, then the standard checks
		/// </summary>
		/// <param name="cts">CancellationTokenSource</param>
		/// <returns>Error string or null if success</returns>
		internal async Task<string> Ae2ywG(CancellationTokenSource cts) {
			if (cts.IsCancellationRequested) return null;
			string err = null;
			string context = null;
			string functionName= null;
			try {
				// Ae9yjB is awaited before the program names are read from the handle.
				await this.AeJkqJ.Ae9yjB(cts);
				var programNames = this.AeJkqJ.AeQ2wX1v();
				foreach (string name in programNames) {
					context = aeCore.g[241] + name;

					// Each program starts from cleared state.
					this.Clear();
					var program = this.AeJkqJ.Aeqw1xy(name);
					// Programs without function lines are skipped and cannot fail.
					if (program.Function.Count > 0) {
						aeCore.AekvXk.AejkKZ(aeCore.g[242] + name);
						// Cancellation before a run names the program in the error and stops the
						// loop.
						if (cts.IsCancellationRequested) {
							err = aeCore.g[237] + name;
							break;
						}
						err = await this.AeQ8wX3b(program, cts);
						// Cancellation after a run replaces any error with g[47].
						if (cts.IsCancellationRequested) err = aeCore.g[47];
						if (!string.IsNullOrEmpty(err)) {
							List<string> lines = program.Function;
							if (lines.Count > 0) { 
								// The failing program's last line gives the name reported; when it
								// starts with g[243], its first five characters are dropped.
								functionName = lines[lines.Count-1];
								if (!string.IsNullOrEmpty(functionName) && functionName.StartsWith(aeCore.g[243])) functionName = functionName.Substring(5);
							}
							break;
						}
					}
				}
				// Checks run only if every program finished with no error.
				if (string.IsNullOrEmpty(err)) {
					await this.AeJkqJ.Ae6w8z8g(cts);
					var checkNames = this.AeJkqJ.AeQ7zV0x();
					foreach (string checkName in checkNames) {
						// Empty names and names starting with g[115] are skipped, and err keeps
						// its value from the previous iteration.
						if (!string.IsNullOrEmpty(checkName) && !checkName.StartsWith(aeCore.g[115])) {
							context = aeCore.g[235] + checkName;
							this.Clear();
							aeCore.AekvXk.AejkKZ(aeCore.g[236] + checkName);
							if (cts.IsCancellationRequested) {
								err = aeCore.g[237] + checkName;
								break;
							}
							err = await this.Aeqw1jZ(checkName, cts);
							if (cts.IsCancellationRequested) err = aeCore.g[237] + checkName;
							// Errors starting with g[238] are cleared, so those checks do not stop
							// the loop.
							if (!string.IsNullOrEmpty(err) && err.StartsWith(aeCore.g[238])) err = null;
						}
						if (!string.IsNullOrEmpty(err)) {
							break;
						}
					}
				}
				if (!string.IsNullOrEmpty(err)) {
					// Result is context/function/error. After a check failure functionName is
					// still null and concatenates as empty, giving e.g. "ctx//msg".
					err = context + '/' + functionName +'/' + err;
				}
			} finally {
			}
			return err;
		}

		/// <summary>
		/// Run a parented command
		/// </summary>
		/// <param name="annotation">Annotation of the method, in the form Class.Method</param>
		/// <param name="help">(Optional) Text of help to show as message to user</param>
		/// <param name="cts">CancellationTokenSource</param>
		/// <returns>Within a list of strings, returns the new code, or an error starting with "!"</returns>
		internal async Task<List<string>> Aej9vV2j(string annotation, List<string> help, CancellationTokenSource cts) {
			// When cancelled, the help list is returned as given, possibly null, rather than a new
			// list.
			if (cts.IsCancellationRequested) return help;
			var result = new List<string>();
			// The annotation must be non-empty, contain '.', and not start with '.'. "Run" and
			// ".Run" give one g[278] error line; "A.Run" passes.
			if (string.IsNullOrEmpty(annotation) || annotation.Contains('.') == false || annotation.StartsWith(string.Concat('.'))) {
				string err = aeCore.g[278] + annotation;
				result.Add(err);
				return result;
			}
			try {
				// Annotations beginning with g[279] and '.' have every g[280] replaced by '.'; an
				// exception here is only logged and the original annotation goes on.
				if (annotation.StartsWith(aeCore.g[279] + '.')) {
					annotation = annotation.Replace(aeCore.g[280], string.Concat('.'));
				}
			}  catch (Exception e) {
				aeCore.AeqbbJ(aeCore.g[281] + e.Message);
			}
			// Null help becomes an empty list, so Ae4qq3w3y never gets null.
			if (help == null) help = new List<string>();
			return await this.Ae4qq3w3y(annotation, help, cts);
		}

		/// <summary>
		/// Run a parented command
		/// </summary>
		/// <param name="annotation">Annotation of the method, in the form Class.Method</param>
		/// <param name="help">(Optional) Text of help to show as message to user</param>
		/// <param name="cts">CancellationTokenSource</param>
		/// <returns>Within a list of strings, returns the new code, or an error starting with "!"</returns>
		private async Task<List<string>> Aex3j5b(string annotation, List<string> help, CancellationTokenSource cts) {
			// Runs the same checks as Aej9vV2j but takes its messages from g[286] to g[289].
			if (cts.IsCancellationRequested) return help;
			var result = new List<string>();
			bool isValid = !string.IsNullOrEmpty(annotation) && annotation.Contains('.');
			if (!isValid || annotation.StartsWith(string.Concat('.'))) {
				string err = aeCore.g[286] + annotation;
				result.Add(err);
				return result;
			}
			try {
				if (annotation.StartsWith(aeCore.g[287] + '.')) {
					annotation = annotation.Replace(aeCore.g[288], string.Concat('.'));
				}
			} catch (Exception e) {
				aeCore.AeqbbJ(aeCore.g[289] + e.Message);
			}
			if (help == null) help = new List<string>();
			return await this.Ae4qq3w3y(annotation, help, cts);
		}

		/// <summary>
		/// Run a parented command
		/// </summary>
		/// <param name="annotation">Annotation of the method to use</param>
		/// <param name="help">help to show as message to user</param>
		/// <param name="cts">CancellationTokenSource</param>
		/// <returns>Within a list of strings, returns the new code, or an error starting with "!"</returns>
		private async Task<List<string>> Ae4qq3w3y(string annotation, List<string> help, CancellationTokenSource cts) {
			if (cts.IsCancellationRequested) return help;
			var result = new List<string>();
			// string.Concat of one string returns it, or an empty string for null.
			var method = new CommandMethodInfo(string.Concat(annotation));
			// Only methods whose Perftype equals g[272] produce code; any other Perftype gives a
			// single g[286] error line.
			if (method.Perftype == aeCore.g[272]) {
				string err = "";
				// These two classifications need AeJkqJ.Ae5vwx9xg to be true; otherwise a single
				// error line comes back.
				if (method.Classification == aeCore.g[294]) {
					if (!this.AeJkqJ.Ae5vwx9xg) { // allow Parameters, Args editing in monitor
						err = aeCore.g[282];
						result.Add(err);
						return result;
					}
				} else if (method.Classification == aeCore.g[295]) {
					if (!this.AeJkqJ.Ae5vwx9xg) { // allow Parameters, Args editing in monitor
						err = aeCore.g[283];
						result.Add(err);
						return result;
					}
				}
				if (cts.IsCancellationRequested) return help;
				// Output order is help lines, then Ae46KB formatted with two CodeText delimiters,
				// or g[284] when it is empty, then exactly one call line.
				if (help != null && help.Count > 0) result.AddRange(help);
				if (method.Ae46KB != null && method.Ae46KB.Count > 0) {
					result.AddRange(CodeText.Ae1beG(method.Ae46KB, string.Concat(CodeText.g[104]), string.Concat(CodeText.g[105])));
				} else {
					result.Add(aeCore.g[284]);
				}
				// Args is copied before "{}" is appended, so method.Args is not changed.
				var args = new List<string>(method.Args); args.Add("{}"); 
				string argText = CodeText.AejXbX(args, null, "Ae4qq3w3y", 2);
				// Three call forms: classification g[293] gives "AEo" with ReturnType (empty if
				// null); return type g[293] gives an "AEr'" form with CodeText.g[76] and AeF4WZ
				// appended; anything else uses Doa. Each wraps argText in quotes.
				if (method.Classification == aeCore.g[293]) {
					result.Add(string.Concat("AEo", (method.ReturnType ?? ""), "'", argText, "'"));
				} else if (method.ReturnType == aeCore.g[293]) {
					result.Add(string.Concat("AEr'", CodeText.g[76], "'", string.Concat(argText, CodeText.AeF4WZ), "'"));
				} else {
					result.Add(string.Concat(method.Doa, "'", argText, "'"));
				}
			} else {
				string err = aeCore.g[286] + annotation;
				result.Add(err);
				return result;
			}
			return result;
		}

		/// <summary>
		/// Exact ordinal comparisons in a fixed order, and the first match wins; null, empty or
		/// unmatched input gives AeVQBK.
		/// </summary>
		public static TextRuleOperator AeQ2wz2x(string value) {
			if (string.IsNullOrEmpty(value)) return TextRuleOperator.AeVQBK;
			if (value.Equals(aeCore.g[297], StringComparison.Ordinal)) return TextRuleOperator.Ae7kB8jY;
			if (value.Equals(aeCore.g[298], StringComparison.Ordinal)) return TextRuleOperator.Aexq3zx;
			if (value.Equals(aeCore.g[299], StringComparison.Ordinal)) return TextRuleOperator.AexbgY;
			if (value.Equals(aeCore.g[300], StringComparison.Ordinal)) return TextRuleOperator.AeXG4wx;
			if (value.Equals(aeCore.g[301], StringComparison.Ordinal)) return TextRuleOperator.AeXg4wV;
			if (value.Equals(aeCore.g[302], StringComparison.Ordinal)) return TextRuleOperator.AeJ8kW5g;
			if (value.Equals(aeCore.g[303], StringComparison.Ordinal)) return TextRuleOperator.AeqbQv;
			if (value.Equals(aeCore.g[304], StringComparison.Ordinal)) return TextRuleOperator.Ae4xQz6b;
			if (value.Equals(aeCore.g[305], StringComparison.Ordinal)) return TextRuleOperator.AeJqQ8z;
			if (value.Equals(aeCore.g[306], StringComparison.Ordinal)) return TextRuleOperator.AeJKW3w;
			if (value.Equals(aeCore.g[307], StringComparison.Ordinal)) return TextRuleOperator.Aej5bwJ;
			if (value.Equals(aeCore.g[308], StringComparison.Ordinal)) return TextRuleOperator.Ae2jb1wv;
			if (value.Equals(aeCore.g[309], StringComparison.Ordinal)) return TextRuleOperator.Ae8xXwv;
			if (value.Equals(aeCore.g[310], StringComparison.Ordinal)) return TextRuleOperator.AejJWV;
			if (value.Equals(aeCore.g[311], StringComparison.Ordinal)) return TextRuleOperator.Ae5jb9w6g;
			if (value.Equals(aeCore.g[312], StringComparison.Ordinal)) return TextRuleOperator.AeJWyq;
			if (value.Equals(aeCore.g[313], StringComparison.Ordinal)) return TextRuleOperator.Ae6j1w1y8j;
			if (value.Equals(aeCore.g[314], StringComparison.Ordinal)) return TextRuleOperator.Ae5j9jwb;
			if (value.Equals(aeCore.g[315], StringComparison.Ordinal)) return TextRuleOperator.Ae5qk5kX;
			if (value.Equals(aeCore.g[316], StringComparison.Ordinal)) return TextRuleOperator.Ae1qYWW;
			if (value.Equals(aeCore.g[317], StringComparison.Ordinal)) return TextRuleOperator.Ae6qgvz;
			if (value.Equals(aeCore.g[318], StringComparison.Ordinal)) return TextRuleOperator.Aeq0gvQ;
			if (value.Equals(aeCore.g[319], StringComparison.Ordinal)) return TextRuleOperator.Ae8qYWg;
			if (value.Equals(aeCore.g[320], StringComparison.Ordinal)) return TextRuleOperator.Ae4q2zJb;
			if (value.Equals(aeCore.g[321], StringComparison.Ordinal)) return TextRuleOperator.Ae9j5bwy;
			if (value.Equals(aeCore.g[322], StringComparison.Ordinal)) return TextRuleOperator.Ae4q4gvj;
			if (value.Equals(aeCore.g[323], StringComparison.Ordinal)) return TextRuleOperator.AeQ0ywY;
			if (value.Equals(aeCore.g[324], StringComparison.Ordinal)) return TextRuleOperator.AeqQV2k;
			return TextRuleOperator.AeVQBK;
		}

		/// <summary>
		/// Shares g[297] and g[309] with the text mapping, so those tokens map to the same-named
		/// members in both enums.
		/// </summary>
		public static NumberRuleOperator Aeq4wZj(string value) {
			if (string.IsNullOrEmpty(value)) return NumberRuleOperator.AeVQBK;
			if (value.Equals(aeCore.g[297], StringComparison.Ordinal)) return NumberRuleOperator.Ae7kB8jY;
			if (value.Equals(aeCore.g[309], StringComparison.Ordinal)) return NumberRuleOperator.Ae8xXwv;
			if (value.Equals(aeCore.g[325], StringComparison.Ordinal)) return NumberRuleOperator.AeJ0w6bW;
			if (value.Equals(aeCore.g[326], StringComparison.Ordinal)) return NumberRuleOperator.AeQQV0x;
			if (value.Equals(aeCore.g[327], StringComparison.Ordinal)) return NumberRuleOperator.AexY5zZ;
			if (value.Equals(aeCore.g[328], StringComparison.Ordinal)) return NumberRuleOperator.AeQb5qb;
			return NumberRuleOperator.AeVQBK;
		}

		/// <summary>
		/// Same shared tokens g[297] and g[309], then date-specific ones; unmatched input gives
		/// AeVQBK.
		/// </summary>
		public static DateRuleOperator AeJ3qJw(string value) {
			if (string.IsNullOrEmpty(value)) return DateRuleOperator.AeVQBK;
			if (value.Equals(aeCore.g[297], StringComparison.Ordinal)) return DateRuleOperator.Ae7kB8jY;
			if (value.Equals(aeCore.g[309], StringComparison.Ordinal)) return DateRuleOperator.Ae8xXwv;
			if (value.Equals(aeCore.g[329], StringComparison.Ordinal)) return DateRuleOperator.Ae4k5bjV;
			if (value.Equals(aeCore.g[330], StringComparison.Ordinal)) return DateRuleOperator.AeKgzV;
			if (value.Equals(aeCore.g[331], StringComparison.Ordinal)) return DateRuleOperator.Ae1jQZG;
			if (value.Equals(aeCore.g[332], StringComparison.Ordinal)) return DateRuleOperator.Aejjwx;
			if (value.Equals(aeCore.g[333], StringComparison.Ordinal)) return DateRuleOperator.Ae8jKg8z;
			if (value.Equals(aeCore.g[334], StringComparison.Ordinal)) return DateRuleOperator.AeK1xQQ;
			return DateRuleOperator.AeVQBK;
		}

		/// <summary>
		/// Matches by prefix, so extra text after a token still matches and the earlier check wins
		/// if two tokens share a start.
		/// </summary>
		public static ColumnConversion AeQyGg(string value) {
			if (string.IsNullOrEmpty(value)) return ColumnConversion.AeVQBK;
			if (value.StartsWith(aeCore.g[335], StringComparison.Ordinal)) return ColumnConversion.Ae0x3yzV;
			if (value.StartsWith(aeCore.g[336], StringComparison.Ordinal)) return ColumnConversion.AexQq1b;
			if (value.StartsWith(aeCore.g[337], StringComparison.Ordinal)) return ColumnConversion.AexY4zk;
			if (value.StartsWith(aeCore.g[338], StringComparison.Ordinal)) return ColumnConversion.Aexqqk;
			if (value.StartsWith(aeCore.g[339], StringComparison.Ordinal)) return ColumnConversion.AeJ8bgz;
			if (value.StartsWith(aeCore.g[340], StringComparison.Ordinal)) return ColumnConversion.AeXQqx;
			if (value.StartsWith(aeCore.g[341], StringComparison.Ordinal)) return ColumnConversion.Ae7xBgV;
			if (value.StartsWith(aeCore.g[342], StringComparison.Ordinal)) return ColumnConversion.Aex9qz7v;
			if (value.StartsWith(aeCore.g[343], StringComparison.Ordinal)) return ColumnConversion.AeXbG3k;
			return ColumnConversion.AeVQBK;
		}

		/// <summary>
		/// Prefix matching in order, with AeVQBK for null, empty or unmatched input.
		/// </summary>
		public static Ae7xyGJ Ae0jW5gg(string value) {
			if (string.IsNullOrEmpty(value)) return Ae7xyGJ.AeVQBK;
			if (value.StartsWith(aeCore.g[344], StringComparison.Ordinal)) return Ae7xyGJ.Aev6xGQ;
			if (value.StartsWith(aeCore.g[345], StringComparison.Ordinal)) return Ae7xyGJ.AeVq5yq;
			if (value.StartsWith(aeCore.g[346], StringComparison.Ordinal)) return Ae7xyGJ.Ae0kX6qZ;
			if (value.StartsWith(aeCore.g[347], StringComparison.Ordinal)) return Ae7xyGJ.Ae8kGq3z;
			if (value.StartsWith(aeCore.g[348], StringComparison.Ordinal)) return Ae7xyGJ.AeKxJK;
			if (value.StartsWith(aeCore.g[349], StringComparison.Ordinal)) return Ae7xyGJ.Ae1vqyX;
			return Ae7xyGJ.AeVQBK;
		}

		/// <summary>
		/// Exact matches, except g[354], which matches as a prefix, so values with text after it
		/// still map to AexYZB.
		/// </summary>
		public static RelativeDate AeQKVv(string value) {
			if (string.IsNullOrEmpty(value)) return RelativeDate.AeVQBK;
			if (value.Equals(aeCore.g[350], StringComparison.Ordinal)) return RelativeDate.Ae6kGQ9g;
			if (value.Equals(aeCore.g[351], StringComparison.Ordinal)) return RelativeDate.AeXy6qk;
			if (value.Equals(aeCore.g[352], StringComparison.Ordinal)) return RelativeDate.AeXG7gg;
			if (value.Equals(aeCore.g[353], StringComparison.Ordinal)) return RelativeDate.AeXq9qy;
			if (value.StartsWith(aeCore.g[354], StringComparison.Ordinal)) return RelativeDate.AexYZB;
			if (value.Equals(aeCore.g[355], StringComparison.Ordinal)) return RelativeDate.Ae0x7qq4w;
			if (value.Equals(aeCore.g[356], StringComparison.Ordinal)) return RelativeDate.Ae6kZzz;
			if (value.Equals(aeCore.g[357], StringComparison.Ordinal)) return RelativeDate.Aexgwy;
			if (value.Equals(aeCore.g[358], StringComparison.Ordinal)) return RelativeDate.Aex2q3zy;
			if (value.Equals(aeCore.g[359], StringComparison.Ordinal)) return RelativeDate.Ae8x7bgG;
			if (value.Equals(aeCore.g[360], StringComparison.Ordinal)) return RelativeDate.AeXqzG;
			if (value.Equals(aeCore.g[361], StringComparison.Ordinal)) return RelativeDate.AeXgwW;
			return RelativeDate.AeVQBK;
		}

		/// <summary>
		/// Exact matches, except g[368], which is a prefix test.
		/// </summary>
		public static AggregateFunction Aeq4gVW(string value) {
			if (string.IsNullOrEmpty(value)) return AggregateFunction.AeVQBK;
			if (value.Equals(aeCore.g[362], StringComparison.Ordinal)) return AggregateFunction.Aek7g1z2w;
			if (value.Equals(aeCore.g[363], StringComparison.Ordinal)) return AggregateFunction.Ae5j3bW7k;
			if (value.Equals(aeCore.g[364], StringComparison.Ordinal)) return AggregateFunction.AeJWB9y;
			if (value.Equals(aeCore.g[365], StringComparison.Ordinal)) return AggregateFunction.AevQV2w;
			if (value.Equals(aeCore.g[366], StringComparison.Ordinal)) return AggregateFunction.Ae9jwbG;
			if (value.Equals(aeCore.g[367], StringComparison.Ordinal)) return AggregateFunction.Aex1qZw;
			if (value.StartsWith(aeCore.g[368], StringComparison.Ordinal)) return AggregateFunction.Ae9v7x9gZ;
			if (value.Equals(aeCore.g[369], StringComparison.Ordinal)) return AggregateFunction.AeKX9q0j;
			if (value.Equals(aeCore.g[370], StringComparison.Ordinal)) return AggregateFunction.Ae4xggY;
			if (value.Equals(aeCore.g[371], StringComparison.Ordinal)) return AggregateFunction.Aevxg2g;
			if (value.Equals(aeCore.g[372], StringComparison.Ordinal)) return AggregateFunction.Aek2xzg;
			if (value.Equals(aeCore.g[373], StringComparison.Ordinal)) return AggregateFunction.AekGzb;
			if (value.Equals(aeCore.g[374], StringComparison.Ordinal)) return AggregateFunction.Aejbwx;
			if (value.Equals(aeCore.g[375], StringComparison.Ordinal)) return AggregateFunction.Ae0x5q2zk;
			if (value.Equals(aeCore.g[376], StringComparison.Ordinal)) return AggregateFunction.Aekb1x9j;
			if (value.Equals(aeCore.g[377], StringComparison.Ordinal)) return AggregateFunction.Ae9vX3gB;
			if (value.Equals(aeCore.g[378], StringComparison.Ordinal)) return AggregateFunction.AevxgY;
			if (value.Equals(aeCore.g[379], StringComparison.Ordinal)) return AggregateFunction.AekX6qb;
			if (value.Equals(aeCore.g[380], StringComparison.Ordinal)) return AggregateFunction.Aek0xQv;
			if (value.Equals(aeCore.g[381], StringComparison.Ordinal)) return AggregateFunction.Ae5xgWK;
			if (value.Equals(aeCore.g[382], StringComparison.Ordinal)) return AggregateFunction.AeKbj2g;
			return AggregateFunction.AeVQBK;
		}

		/// <summary>
		/// Reuses tokens g[371] to g[380] from the aggregate mapping, so those strings map to
		/// same-named members here; g[389] is matched as a prefix.
		/// </summary>
		public static ColumnOperation Aex3kqq(string value) {
			if (string.IsNullOrEmpty(value)) return ColumnOperation.AeVQBK;
			if (value.Equals(aeCore.g[383], StringComparison.Ordinal)) return ColumnOperation.AeV0xwg;
			if (value.Equals(aeCore.g[384], StringComparison.Ordinal)) return ColumnOperation.Aex4ggw;
			if (value.Equals(aeCore.g[385], StringComparison.Ordinal)) return ColumnOperation.AeXQqV;
			if (value.Equals(aeCore.g[386], StringComparison.Ordinal)) return ColumnOperation.AeX2ggJ;
			if (value.Equals(aeCore.g[387], StringComparison.Ordinal)) return ColumnOperation.AeK0bjb;
			if (value.Equals(aeCore.g[388], StringComparison.Ordinal)) return ColumnOperation.AexbG7b;
			if (value.StartsWith(aeCore.g[389], StringComparison.Ordinal)) return ColumnOperation.Ae4kbjW;
			if (value.Equals(aeCore.g[390], StringComparison.Ordinal)) return ColumnOperation.AeXbgW;
			if (value.Equals(aeCore.g[372], StringComparison.Ordinal)) return ColumnOperation.Aek2xzg;
			if (value.Equals(aeCore.g[373], StringComparison.Ordinal)) return ColumnOperation.AekGzb;
			if (value.Equals(aeCore.g[379], StringComparison.Ordinal)) return ColumnOperation.AekX6qb;
			if (value.Equals(aeCore.g[380], StringComparison.Ordinal)) return ColumnOperation.Aek0xQv;
			if (value.Equals(aeCore.g[371], StringComparison.Ordinal)) return ColumnOperation.Aevxg2g;
			return ColumnOperation.AeVQBK;
		}

	}
}
