/*
 * Fits a small sigmoid network with two inputs, three hidden units and one output to a numeric
 * series, then predicts the part after the training range. Train builds per-index arrays from the
 * series and min-max normalizes them. It then sets the learning rate, randomizes the weights, runs
 * TrainSample over the training rows each epoch, and finally calls Compute on the remaining rows.
 * Compute stores its inputs and every activation in fields, and TrainSample reads those fields
 * right after calling it. The two methods therefore share state and must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;

internal sealed class NeuralNetwork
{
    /// <summary>
    /// Train sets this before any training, and TrainSample is only reached through Train.
    /// </summary>
    private double learningRate = 0;

    private double input1;

    private double input2;

    private double hidden2;

    private double hidden1;

    private double hidden3;

    private double output;

    private double weightInput1Hidden2;

    private double weightInput1Hidden1;

    private double weightInput1Hidden3;

    private double weightInput2Hidden2;

    private double weightInput2Hidden1;

    private double weightInput2Hidden3;

    private double weightHidden2Output;

    private double weightHidden1Output;

    private double weightHidden3Output;

    private double biasHidden2;

    private double biasHidden1;

    private double biasHidden3;

    private double biasOutput;

    public NeuralNetwork()
    { }

    private void InitializeWeights()
    {
        // Each value is NextDouble() * (-2) + 1, which lies in (-1, 1]. For example, 0.25 gives
        // 0.5 and 0.75 gives -0.5.
        Random random = new Random();
        this.weightInput1Hidden1 = random.NextDouble() * (-2) + 1;
        this.weightInput1Hidden2 = random.NextDouble() * (-2) + 1;
        this.weightInput1Hidden3 = random.NextDouble() * (-2) + 1;
        this.weightInput2Hidden1 = random.NextDouble() * (-2) + 1;
        this.weightInput2Hidden2 = random.NextDouble() * (-2) + 1;
        this.weightInput2Hidden3 = random.NextDouble() * (-2) + 1;
        this.weightHidden1Output = random.NextDouble() * (-2) + 1;
        this.weightHidden2Output = random.NextDouble() * (-2) + 1;
        this.weightHidden3Output = random.NextDouble() * (-2) + 1;
        this.biasHidden1 = random.NextDouble() * (-2) + 1;
        this.biasHidden2 = random.NextDouble() * (-2) + 1;
        this.biasHidden3 = random.NextDouble() * (-2) + 1;
        this.biasOutput = random.NextDouble() * (-2) + 1;
    }

    /// <summary>
    /// One backpropagation step for squared error with sigmoid units. Only weights change here, so
    /// the four biases keep their initial random values.
    /// </summary>
    private void TrainSample(double first, double second, double expected)
    {
        double outputDelta = 0;
        double hiddenDelta = 0;
        this.Compute(first, second);
        // Error times the sigmoid derivative. For example, expected 1 with output 0.8 gives 0.2 *
        // 0.8 * 0.2 = 0.032.
        outputDelta = (expected - this.output) * this.output * (1 - this.output);
        this.weightHidden1Output += this.learningRate * outputDelta * this.hidden1;
        this.weightHidden2Output += this.learningRate * outputDelta * this.hidden2;
        this.weightHidden3Output += this.learningRate * outputDelta * this.hidden3;
        // Each hidden delta uses the output weight as already updated above, not the value used in
        // the forward pass.
        hiddenDelta = this.hidden1 * (1 - this.hidden1) * outputDelta * this.weightHidden1Output;
        this.weightInput1Hidden1 += this.learningRate * hiddenDelta * this.input1;
        this.weightInput2Hidden1 += this.learningRate * hiddenDelta * this.input2;
        hiddenDelta = this.hidden2 * (1 - this.hidden2) * outputDelta * this.weightHidden2Output;
        this.weightInput1Hidden2 += this.learningRate * hiddenDelta * this.input1;
        this.weightInput2Hidden2 += this.learningRate * hiddenDelta * this.input2;
        hiddenDelta = this.hidden3 * (1 - this.hidden3) * outputDelta * this.weightHidden3Output;
        this.weightInput1Hidden3 += this.learningRate * hiddenDelta * this.input1;
        this.weightInput2Hidden3 += this.learningRate * hiddenDelta * this.input2;
    }

    private double Compute(double first, double second)
    {
        this.input1 = first;
        this.input2 = second;
        this.hidden1 = this.Sigmoid(this.input1 * this.weightInput1Hidden1 + this.input2 * this.weightInput2Hidden1 + this.biasHidden1);
        this.hidden2 = this.Sigmoid(this.input1 * this.weightInput1Hidden2 + this.input2 * this.weightInput2Hidden2 + this.biasHidden2);
        this.hidden3 = this.Sigmoid(this.input1 * this.weightInput1Hidden3 + this.input2 * this.weightInput2Hidden3 + this.biasHidden3);
        this.output = this.Sigmoid(this.hidden1 * this.weightHidden1Output + this.hidden2 * this.weightHidden2Output + this.hidden3 * this.weightHidden3Output + this.biasOutput);
        return this.output;
    }

    /// <summary>
    /// Logistic function: 0 gives 0.5, large positive inputs approach 1 and large negative inputs
    /// approach 0.
    /// </summary>
    private double Sigmoid(double value)
    {
        return 1 / (1 + Math.Exp(value * -1));
    }

    /// <summary>
    /// Returns a list the same length as values in which only indices from trainCount to the end
    /// hold predictions, and all earlier entries are 0. Row i feeds the value lag steps back and
    /// the current value as the two inputs, and trains toward the normalized difference between the
    /// current and the next value.
    /// </summary>
    public List<double> Train(List<double> values, int lag, double rate, int epochs, double trainRatio)
    {
        int i;
        bool flag;
        int length = values.Count;
        double[] inputs = new double[length];
        double[] targets = new double[length];
        double[] outputs = new double[length];
        double[] deltas = new double[length];
        i = 0;
        int trainCount = 0;
        int epoch = 0;
        int start = 0;
        double input = 0;
        double target = 0;
        double delta = 0;
        double max = 0;
        double min = 0;

        // Ratios outside [0.2, 0.98] are rejected with a plain Exception.
        flag = (trainRatio > 0.98 || trainRatio < 0.2);
        if (flag)
        {
            throw new Exception(StringTable.DecodeString(-1737367509));
        }
        // The cast truncates. For example, 100 values at 0.8 give 80 training rows, and 10 values
        // at 0.75 give 7.
        trainCount = (int)(length * trainRatio);
        start = lag + 1;
        int index = start;
        i = start;
        // Rows start at lag + 1, so indices 1 to lag keep 0 in inputs and targets, yet still take
        // part in normalization and training.
        while (i < length)
        {
            input = values[index - lag];
            target = values[index];
            inputs[index] = input;
            targets[index] = target;
            index++;
            i++;
        }
        start = lag + 1;
        index = start;
        i = start;
        // Deltas are filled only for rows lag + 1 through trainCount - lag, each as values[i]
        // minus values[i + 1]. With lag 2 and trainCount 80 that is rows 3 to 78, reading up to
        // values[79]. Other training rows keep a delta of 0.
        while (i <= trainCount - lag)
        {
            delta = values[index] - values[index + 1];
            deltas[index] = delta;
            index++;
            i++;
        }
        // Max and Min scan indices 1 to length - 1 starting from 0, so max is never below 0 and
        // min is never above 0.
        max = this.Max(inputs, 1, length);
        min = this.Min(inputs, 1, length);
        i = 1;
        while (i < length)
        {
            inputs[i] = this.Normalize(max, min, inputs[i]);
            i++;
        }
        max = this.Max(targets, 1, length);
        min = this.Min(targets, 1, length);
        i = 1;
        while (i < length)
        {
            targets[i] = this.Normalize(max, min, targets[i]);
            i++;
        }
        max = this.Max(deltas, 1, length);
        min = this.Min(deltas, 1, length);
        i = 1;
        // Deltas are rescaled only over rows 1 to trainCount, the same rows that are fed to
        // TrainSample.
        while (i <= trainCount)
        {
            deltas[i] = this.Normalize(max, min, deltas[i]);
            i++;
        }
        start = trainCount;
        this.learningRate = rate;
        // Weights are re-randomized on every call, so nothing learned in an earlier call carries
        // over.
        this.InitializeWeights();
        epoch = 1;
        while (epoch <= epochs)
        {
            i = 1;
            while (i <= trainCount)
            {
                this.TrainSample(inputs[i], targets[i], deltas[i]);
                i++;
            }
            // Processes pending window messages once per epoch, so the UI on the calling thread
            // keeps responding during training.
            System.Windows.Forms.Application.DoEvents();
            epoch++;
        }
        // Predictions start at index trainCount, which is both the last training row and the first
        // predicted one.
        i = trainCount;
        while (i < length)
        {
            outputs[i] = this.Compute(inputs[i], targets[i]);
            i++;
        }
        return new List<double>(outputs);
    }

    /// <summary>
    /// Scales a value into [0, 1] relative to min and max, for example max 10, min -10 and value 5
    /// give 0.75. Equal max and min give 0, which avoids dividing by zero.
    /// </summary>
    private double Normalize(double max, double min, double value)
    {
        double result;
        bool flag = max == min;
        if (flag)
        {
            result = 0;
        }
        else
        {
            result = (value - min) / (max - min);
        }
        return result;
    }

    /// <summary>
    /// Returns the largest of values[from] through values[to - 1] and 0. An empty array gives 0,
    /// and from greater than to gives values[0].
    /// </summary>
    private double Max(double[] values, int from, int to)
    {
        int i;
        double m;
        double result;
        bool flag = values.Length < 1;
        if (flag)
        {
            result = 0;
        }
        else
        {
            m = 0;
            flag = from > to;
            if (flag)
            {
                result = values[0];
            }
            else
            {
                i = from;
                while (i < to)
                {
                    flag = values[i] <= m;
                    if (!flag)
                    {
                        m = values[i];
                    }
                    i++;
                }
                result = m;
            }
        }
        return result;
    }

    /// <summary>
    /// Mirrors Max: the smallest of values[from] through values[to - 1] and 0, with the same empty
    /// and reversed-range cases.
    /// </summary>
    private double Min(double[] values, int from, int to)
    {
        int i;
        double m;
        double result;
        bool flag = values.Length < 1;
        if (flag)
        {
            result = 0;
        }
        else
        {
            m = 0;
            flag = from > to;
            if (flag)
            {
                result = values[0];
            }
            else
            {
                i = from;
                while (i < to)
                {
                    flag = values[i] >= m;
                    if (!flag)
                    {
                        m = values[i];
                    }
                    i++;
                }
                result = m;
            }
        }
        return result;
    }
}
