using VALTEMEX.Core;using System;using System.Collections.Generic;using System.Globalization;using System.Linq;
using VALTEMEX.Data.Core;
using System.Threading;
using NCalc;

namespace DocGenerator.Core.Common
{
    public class Variable
    {
        private const string multiplication = "*";
        private const string division = "/";
        private const string addition = "+";
        private const string substraction = "-";
        private const string semicon = ",";
        private const string abs = "Abs";
        private string[] actionCharacters;

        public Variable()
        {
            this.DependentVariables = new List<Variable>();
            actionCharacters = new[] { multiplication, division, addition, substraction, semicon, abs };
        }

        /// <summary>
        /// Variable's Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Dependent Variable used by the Variable in its calculation
        /// </summary>
        public List<Variable> DependentVariables { get; set; }

        /// <summary>
        /// Value for Checkboxes and Numeric Updowns
        /// </summary>
        public decimal? Value { get; set; }

        /// <summary>
        /// Indicates Whether the Variable Value will be calculated automatically or not.
        /// </summary>
        public bool AutoCalculation { get; set; }

        private string _mathAction;

        /// <summary>
        /// String Equation, evaluate the string then assigns to value
        /// </summary>
        public string MathAction
        {
            get { return _mathAction; }
            set
            {
                // Dependencies are only ever added, never cleared, so earlier formulas' names
                // remain. Set Name first so the variable does not list itself.
                _mathAction = value;
                if (!string.IsNullOrEmpty(_mathAction))
                {
                    // Operators, commas and "Abs" act as separators. Each remaining token is
                    // either a number or a field name.
                    _mathAction.Split(actionCharacters, StringSplitOptions.RemoveEmptyEntries).ForEach(y =>
                    {
                        if (DependentVariables.FirstOrDefault(z => z.Name == y) == null && y != Name)
                        {
                            decimal decimalOutput;
                            string dependentVariable = y.Replace("(", String.Empty).Replace(")", String.Empty);
                            // Numeric literals such as "2" or "(0.5)" are constants, not
                            // dependencies.
                            if (!Decimal.TryParse(dependentVariable, out decimalOutput))
                                DependentVariables.Add(new Variable { Name = dependentVariable });
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Calculates the Equation Variable
        /// </summary>
        public void CalculateEquation()
        {
            // A formula without named fields is never evaluated here.
            if (DependentVariables.Count > 0)
            {
                // If any dependency still lacks a value, Value keeps its previous contents.
                if (DependentVariables.All(x => x.Value.HasValue))
                {
                    string generatedEquation = MathAction;
                    foreach (var dependentVariable in DependentVariables.OrderByDescending(x => x.Name.Length))
                    {
                        string name = dependentVariable.Name;
                        string formattedDependentValue = dependentVariable.Value.Value.ToUSFormatString();
                        // Every occurrence of the name in the formula is replaced by the formatted
                        // value.
                        generatedEquation = generatedEquation.Replace(name, formattedDependentValue);
                    }

                    Expression calculator = new Expression(generatedEquation);
                    try
                    {
                        CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
                        decimal decimalValue = 0;
                        // NCalc's result goes through double and then decimal. Division by zero
                        // yields an infinite or NaN double, which decimal parsing rejects, so it
                        // surfaces as InvalidOperationException. A result too large for decimal is
                        // reported the same way.
                        if (!decimal.TryParse(double.Parse(calculator.Evaluate().ToString()).ToString(currentCulture), NumberStyles.Any, currentCulture, out decimalValue))
                            throw new DivideByZeroException();
                        Value = decimalValue;
                    }
                    catch (DivideByZeroException)
                    {
                        // Invalid Divide By zero => Invaid Operation
                        throw new InvalidOperationException();
                    }

                }
            }
        }

        /// <summary>
        /// Assigns the Dependent Variable to its equation with a given value
        /// </summary>
        /// <param name="name">Dependent Variable Name</param>
        /// <param name="value">Dependent Variable Value</param>
        /// <param name="autoCalc">Indicates if Dependent Variable will be calculated automatically</param>
        public void AssignDependentValue(string name, decimal? value, bool autoCalc)
        {
            // An unknown name is ignored, and only the first match is updated.
            Variable dependentVariable = this.DependentVariables.FirstOrDefault(x => x.Name == name);
            if (dependentVariable != null)
            {
                dependentVariable.Value = value;
                dependentVariable.AutoCalculation = autoCalc;
            }
        }
    }
}
