using System;
using System.Collections.Generic;
using System.Web;

namespace Utils.Web.QueryStringValidator
{
    /// <summary>
    /// Implemented by a page to list query-string keys; true marks a key as required.
    /// </summary>
    public interface IQueryStringValidator
    {
        Dictionary<string, bool> QueryStringValidators{ get ;}
    }

    /// <summary>
    /// Rejects requests whose page requires query-string keys that are missing or empty.
    /// </summary>
    public class QueryStringValidator : IHttpModule
    {
        public void Dispose()
        {
        }

        /// <summary>
        /// Inicializa e configura os eventos 
        /// </summary>
        /// <param name="context"></param>
        public void Init(HttpApplication context)
        {
            // PreRequestHandlerExecute runs after the handler is chosen, so
            // HttpContext.Current.Handler is already the page instance.
            context.PreRequestHandlerExecute += new EventHandler(context_PreRequestHandlerExecute);
        }

        /// <summary>
        /// Evento para analisar e valida as querystring
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void context_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            //verifica se a página da requisição corrente Implementa o validador de QueryStrings
            IQueryStringValidator page = HttpContext.Current.Handler as IQueryStringValidator;
            if (page != null)
            {
                //realiza a verificação de cada escoop
                string valueQS;
                foreach (var item in page.QueryStringValidators)
                {
                    //obter o valor do escoop da querystring
                    valueQS = HttpContext.Current.Request.QueryString[item.Key];
                    // An empty value counts as missing, and keys mapped to false are never
                    // enforced.
                    if ((String.IsNullOrEmpty(valueQS)) && (item.Value))
                    {
                        throw new HttpException(512, "Invalid QueryString");
                    }
                }
            }
        }
    }
}
