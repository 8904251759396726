/*
 * Loads validation schemas from an XML file and answers lookups and validation from the tree it
 * builds. Initialize resolves the file path and then calls ParseXml, which reads the file into a
 * DataSet and builds SchemaNode, SchemaFieldNode and SchemaFieldValidatorNode objects from the
 * Schema table and its nested rows. GetFields and GetValidators walk that tree by name and throw
 * InvalidExpressionException for unknown names. Validate runs each validator of a field against a
 * value and collects the error texts of those that fail. Each query depends on Initialize having
 * run first, because _schemas stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Data;
using System.Web;
using System.IO;
using System.Configuration;

namespace Utils.Web.SchemaValidator
{
    public class XmlSchemavalidatorProvider : SchemaValidatorProvider
    {

        private SchemaNodeCollection _schemas;
        private string _filePath;

        void ParseXml(string strFileName)
        {
            DataSet ds = new DataSet();
            try
            {
                // Reads from _filePath; strFileName only names the file in the error message, and
                // any read failure becomes a ConfigurationErrorsException.
                ds.ReadXml(_filePath);
            }
            catch
            {
                throw new ConfigurationErrorsException(String.Format("the file {0} contain invalida configurations", strFileName));
            }

            _schemas = new SchemaNodeCollection();

            // ReadXml infers tables from element names and joins nested elements with relations
            // named Parent_Child, which gives the Schema_Field and Field_validator lookups below.
            foreach (DataRow dr in ds.Tables["Schema"].Rows)
            {
                SchemaFieldNodeCollection fields = new SchemaFieldNodeCollection();
                SchemaNode schema = new SchemaNode(this, dr["name"].ToString().Trim(), fields);
                foreach (DataRow schemaRowField in dr.GetChildRows("Schema_Field"))
                {
                    SchemaFieldValidatorNodeCollection validators = new SchemaFieldValidatorNodeCollection();
                    SchemaFieldNode field = new SchemaFieldNode(schema, schemaRowField["name"].ToString().Trim(), validators);
                    foreach (DataRow fieldRowValidator in schemaRowField.GetChildRows("Field_validator"))
                    {
                        // Names and the type are trimmed, while the error text is kept exactly as
                        // written.
                        SchemaFieldValidatorNode validator = new SchemaFieldValidatorNode(field,
                            fieldRowValidator["name"].ToString().Trim(),
                            fieldRowValidator["errorText"].ToString(),
                            fieldRowValidator["type"].ToString().Trim());
                        foreach (DataColumn column in fieldRowValidator.Table.Columns)
                        {
                            // Each other column of the validator row becomes an extra attribute,
                            // such as the MinLength that a StringValidator reads.
                            if (column.ColumnName != "name" && column.ColumnName != "errorText" && column.ColumnName != "type")
                                validator.SetAttribute(column.ColumnName, fieldRowValidator[column].ToString());
                        }
                        // Adds to the collection passed into the field's constructor, so no
                        // provider lookup happens during parsing; a repeated validator name within
                        // one field throws.
                        field.Validatores.Add(validator);
                    }
                    schema.Fields.Add(field);
                }
                _schemas.Add(schema);
            }
        }

        public String FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public XmlSchemavalidatorProvider()
        {
            _filePath = String.Empty;
            _schemas = null;
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            String strFileName = ".\\web.validators";
            base.Initialize(name, config);

            //verifica as configurações
            if (config.HasKeys())
            {
                // A "filename" entry is mapped from a virtual path with Server.MapPath, which
                // needs a current HTTP context; without it, the default ".\\web.validators" is
                // resolved against the process's current directory.
                strFileName = config["filename"];
                if (!String.IsNullOrEmpty(strFileName))
                {
                    _filePath = HttpContext.Current.Server.MapPath(strFileName);
                }
                else
                {
                    strFileName = ".\\web.validators";
                    _filePath = Path.GetFullPath(strFileName);
                }
            }
            else
            {
                _filePath = Path.GetFullPath(strFileName);
            }

            //verifica se o arquivo existe
            if (!File.Exists(_filePath))
            {
                // Reports strFileName as it was given, not the resolved path.
                throw new FileNotFoundException("XmlSchemaValidatorProvider cannot find the filename", strFileName);
            }

            //realiza o parse do arquivo
            ParseXml(strFileName);
        }

        public override SchemaFieldNodeCollection GetFields(string schemaName)
        {
            SchemaNode schema = _schemas[schemaName];
            if (schema == null)
            {
                throw new InvalidExpressionException(schemaName + " Not Found");
            }
            return schema.Fields;
        }

        public override SchemaFieldValidatorNodeCollection GetValidators(string fieldName, string schemaName)
        {
            // An unknown schema and an unknown field both come up as InvalidExpressionException,
            // from GetFields or from here.
            SchemaFieldNode field = GetFields(schemaName)[fieldName];
            if (field == null)
            {
                throw new InvalidExpressionException(fieldName + " Not Found");
            }
            return field.Validatores;
        }

        public override string[] Validate(string fieldName, string schemaName, object obj)
        {
            List<String> result = new List<String>();
            ValidatorBase validator;
            foreach (var sfv in GetValidators(fieldName, schemaName))
            {
                // A fresh validator object is created for each validator node on every call. The
                // result lists the ErrorText of each failure, and an empty array means the value
                // passed.
                validator = sfv.CreateValidator();
                if (!validator.Validate(obj))
                {
                    result.Add(sfv.ErrorText);
                }
            }
            return result.ToArray();
        }

        public override SchemaNodeCollection GetSchemas()
        {
            // Stays null until Initialize has parsed the file.
            return _schemas;
        }
    }
}
