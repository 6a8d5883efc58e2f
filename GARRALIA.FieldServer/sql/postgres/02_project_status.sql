-- Project cache (030): one row per project uploaded to the server.
CREATE TABLE IF NOT EXISTS cp_project_status (
    id                             uuid PRIMARY KEY,
    user_name                      varchar(255),
    solution                       varchar(255),
    project_name                   varchar(255),
    project_comment                varchar(255),
    project_status                 varchar(50),
    export_datetime                timestamp(6),
    merged_lf                      varchar(1),
    merge_message                  text,
    merge_rec_count                integer,
    merge_error_count              integer,
    merge_datetime                 timestamp(6),
    post_processable_lf            varchar(1),
    post_processed_lf              varchar(1),
    post_process_datetime          timestamp(6),
    post_process_status            varchar(50),
    post_process_message           text,
    post_process_merge_message     text,
    post_process_merge_rec_count   integer,
    post_process_merge_error_count integer,
    project_xml                    text
);
