/*
 * Produces button text by running a calculation graph against the row being drawn.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGButtonTextProviderGraph : BGButtonTextProviderI
    {
        private readonly BGCalcGraph _graph;

        public BGButtonTextProviderGraph(BGCalcGraph graph)
        {
            _graph = graph;
        }
        
        public BGButtonTextResponse GetButtonText(BGButtonTextRequest request)
        {
            // The flow context is pooled: it is taken here and handed back in finally, even when
            // the graph throws.
            var context = BGCalcFlowContext.Get();
            try
            {
                context.CurrentEntity = request.Entity;
                context.Graph = _graph;
                context.GraphType = BGCalcGraphTypeEnum.Generic;
                // The graph runs in Generic mode, and its string result becomes the text. Empty is
                // left false.
                var response = new BGButtonTextResponse {Text = _graph.Execute<string>(context)};
                return response;
            }
            finally
            {
                BGCalcFlowContext.Return(context);
            }
        }
    }
}
